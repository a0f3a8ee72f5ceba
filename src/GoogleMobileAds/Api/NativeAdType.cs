namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes a native advertisement format. This is the attribute of a native ad format that
    /// determines its layout (that is, the types of assets it needs to populate).
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The template is a custom, Dynamite-injected template. DFP-only.
        /// </summary>
        CustomTemplate,
    }
}
