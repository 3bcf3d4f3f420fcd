namespace Mivolix.DocumentCapture.ActionFramework
{
    /// <summary>
    /// Size of the images which an action uploads.
    /// </summary>
    public enum ImageSize
    {
        OriginalSize,
        Pixel2048,
        Pixel1600,
        Pixel1024,
        Pixel800
    }
}
