/*
 * Cast helper for values passed around as object (for example command parameters).
 */
namespace Utilities
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object cast to T; throws InvalidCastException when it is not a T.
        /// </summary>
        public static T As<T>(this object o)
        {
            return (T)o;
        }
    }
}
