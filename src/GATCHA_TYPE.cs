namespace GalriVo.Inverse
{
    /// <summary>
    /// Kind of a gacha in GatchaInfo. No code sets or reads a gacha kind, so none is named yet.
    /// </summary>
    public enum GATCHA_TYPE
    {
    }
}
