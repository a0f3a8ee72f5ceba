namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Indicates the gender of the user. This feature has been deprecated.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Listed first, so it is the value 0 that the enum defaults to.
        /// </summary>
        Unknown, /* Used as a default value for this enum */

        Male,

        Female,
    }
}
