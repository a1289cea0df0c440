namespace GalriVo.Inverse
{
    /// <summary>
    /// The version of the application bundle this build was made as.
    /// </summary>
    public static class CurrentBundleVersion
    {
        public static readonly string Version = "1.0.0";
    }
}
