/*
 * Reports facts about the running platform as simple values read from Unity's
 * Application.platform.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class Platform
    {
        public static string GetPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    // Android maps to "google" and iPhone to "ios". Every other platform, editors
                    // included, yields "unknown".
                    return "google";

                case RuntimePlatform.IPhonePlayer:
                    return "ios";

                default:
                    return "unknown";
            }
        }

        public static bool IsDebugMode()
        {
            // Always returns false as written.
            return false;
        }

        public static bool IsEditorMode()
        {
            // Only the Windows and macOS editors count. Every other platform returns false.
            return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
        }


        public static string GetBundleVersion()
        {
            return CurrentBundleVersion.Version;
        }
    }
}
