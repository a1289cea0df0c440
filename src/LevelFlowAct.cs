namespace GalriVo.Inverse
{
    /// <summary>
    /// Kinds of the acts of the level flow, compared with LevelFlowContent.LevelAct.type.
    /// </summary>
    public class LevelFlowAct
    {
        public enum ActType
        {
            /// <summary>
            /// An act of the story progress.
            /// </summary>
            NORMAL = 0,

            /// <summary>
            /// A world challenge act, open in its trigger windows.
            /// </summary>
            CHALLENGE = 1,
        }
    }
}
