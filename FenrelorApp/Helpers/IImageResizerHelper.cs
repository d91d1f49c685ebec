namespace Fenrelor.App.Helpers
{
    /// <summary>
    /// Resizes image data.
    /// </summary>
    public interface IImageResizerHelper
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
}
