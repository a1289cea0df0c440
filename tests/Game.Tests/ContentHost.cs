using System.IO;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Patches and loads every table from the server stand-in through ContentManager, as PatchPage
    /// does, then the localization, as the login flow does after it: a test starts with the content
    /// ready. The files the first test of the run downloads are copied into
    /// each later test's data folder beforehand; the client checks them against the patch list and
    /// downloads nothing, as on a second start.
    /// </summary>
    public static class ContentHost
    {
        private static string s_Patched;

        /// <summary>Inside a ServerTest: points ContentManager at the server, patches and loads.</summary>
        public static ContentManager Load(GameServer.StandInServer server)
        {
            ContentManager.SERVER_HOST = server.Address;
            ContentManager.PATCH_VERSION = "1";
            string content = Path.Combine(Application.persistentDataPath, "Content");
            if (s_Patched != null && !Directory.Exists(content)) Copy(s_Patched, content);

            ContentManager manager = ContentManager.Instance;
            bool patched = false, loaded = false;
            int error = 0;
            manager.notifyPatchComplete += () => patched = true;
            manager.notifyPatchError += code => error = code;
            manager.PatchGo();
            Assert.True(RunUntil(() => patched || error != 0) && error == 0, "content patch");

            manager.AddLoadAllContents(true);
            manager.notifyLoadComplete += () => loaded = true;
            manager.notifyLoadError += code => error = code;
            manager.LoadGo(true);
            Assert.True(RunUntil(() => loaded || error != 0) && error == 0, "content load");
            SSLocalization.Instance.Load();

            if (s_Patched == null)
            {
                s_Patched = Path.Combine(Path.GetTempPath(), "GameTests", "PatchedContent-" + Path.GetRandomFileName());
                Copy(content, s_Patched);
            }
            return manager;
        }

        /// <summary>
        /// Runs frames until the condition holds, pausing a moment between them: the tables are
        /// decoded on a worker thread, which frames run by a test would otherwise outpace.
        /// </summary>
        public static bool RunUntil(System.Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Host.Frame();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        private static void Copy(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
