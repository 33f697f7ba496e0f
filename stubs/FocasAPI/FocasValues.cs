// Stand-in for the FOCAS wrapper's shared constants class (part of the FANUC FOCAS library wrapper,
// which cannot be had here): the status code the drivers compare with.
namespace FocasAPI.Constants
{
    /// <summary>
    /// Status codes shared by every FOCAS library variant.
    /// </summary>
    public static class FocasValues
    {
        public const short EW_OK = 0;
    }
}
