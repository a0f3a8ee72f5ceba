namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Indicates the location/position on the screen where an instance of DFP's BannerView will be
    /// placed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Align the BannerView to the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Align the BannerView to the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Align the BannerView to the top-left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Align the BannerView to the top-right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Align the BannerView to the bottom-left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Align the BannerView to the bottom-right of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Align the BannerView to the center of the screen.
        /// </summary>
        Center,
    }
}
