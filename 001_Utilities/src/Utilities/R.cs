/*
 * Result of an operation that can fail with a message: IsSuccess, and ErrorMessage when it
 * failed. R<T> also carries the value of a successful operation. Created through the static
 * Success and Fail methods.
 */
namespace Utilities
{
    public class R
    {
        protected R(bool isSuccess, string errorMessage)
        {
            IsSuccess = isSuccess;
            ErrorMessage = errorMessage ?? string.Empty;
        }

        public bool IsSuccess { get; private set; }

        /// <summary>
        /// Why the operation failed; empty after a success.
        /// </summary>
        public string ErrorMessage { get; private set; }

        public static R Success()
        {
            return new R(true, string.Empty);
        }

        public static R<T> Success<T>(T value)
        {
            return new R<T>(true, value, string.Empty);
        }

        public static R Fail(string errorMessage)
        {
            return new R(false, errorMessage);
        }

        public static R<T> Fail<T>(string errorMessage)
        {
            return new R<T>(false, default(T), errorMessage);
        }
    }

    public class R<T> : R
    {
        internal R(bool isSuccess, T value, string errorMessage)
            : base(isSuccess, errorMessage)
        {
            Value = value;
        }

        /// <summary>
        /// Value of a successful operation; default(T) after a failure.
        /// </summary>
        public T Value { get; private set; }
    }
}
