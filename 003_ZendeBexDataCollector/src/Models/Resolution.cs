namespace ZendeBex.DataCollector.Models
{
    /// <summary>
    /// A class that represents the screen resolution.
    /// </summary>
    public class Resolution
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="heightInPixel">The height of the screen in pixel.</param>
        /// <param name="widthInPixel">The width of the screen in pixel.</param>
        public Resolution(uint heightInPixel, uint widthInPixel)
        {
            // Height comes before width in the constructor, so 1080, 1920 means a 1920-wide,
            // 1080-high screen. Unsigned values rule out negatives.
            HeightInPixel = heightInPixel;
            WidthInPixel = widthInPixel;
        }

        /// <summary>
        /// Gets the height of the screen in pixel.
        /// </summary>
        public uint HeightInPixel { get; }

        /// <summary>
        /// Gets the width of the screen in pixel.
        /// </summary>
        public uint WidthInPixel { get; }
    }
}
