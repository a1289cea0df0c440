namespace GalriVo.Inverse
{
    /// <summary>
    /// Developer switches of the build.
    /// </summary>
    public static class BaseDebugInfo
    {
        /// <summary>
        /// The entry settings panel (server, patch, account reset) is offered in debug and editor
        /// builds only.
        /// </summary>
        public static bool ShowDebugEntrySettings
        {
            get
            {
                return Platform.IsDebugMode() || Platform.IsEditorMode();
            }
        }
    }
}
