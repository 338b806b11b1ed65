namespace Octave.Infra.Images
{
    /// <summary>
    /// An image saved on disk, for example a camera picture added to a report.
    /// </summary>
    public class ImageData
    {
        public string FilePath { get; set; }
    }
}
