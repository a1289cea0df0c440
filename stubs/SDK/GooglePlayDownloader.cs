// Stand-in for the Google Play OBB downloader plug-in. The expansion folder is "obb" under
// Application.persistentDataPath; the main expansion file is a "main.*.obb" file there. Nothing is
// downloaded: FetchOBB only logs, so a host that wants the file present puts it there.
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static string GetExpansionFilePath() { return Path.Combine(Application.persistentDataPath, "obb"); }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (!Directory.Exists(expansionFilePath)) return null;
        return Directory.GetFiles(expansionFilePath, "main.*.obb").OrderBy(f => f).FirstOrDefault();
    }

    public static void FetchOBB() { Debug.Log("GooglePlayDownloader stand-in: nothing to download from."); }
}
