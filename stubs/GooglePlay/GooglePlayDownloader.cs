// Stand-in for the Google Play OBB downloader plugin. This is not an Android device; expansion
// files are looked for in an "obb" folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() { return false; }

    public static string GetExpansionFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "obb");
    }

    public static string GetMainOBBPath(string expansionFilePath) { return FindObb(expansionFilePath, "main"); }

    public static string GetPatchOBBPath(string expansionFilePath) { return FindObb(expansionFilePath, "patch"); }

    // The first "<kind>.*.obb" file in the folder, or null when there is none.
    static string FindObb(string folder, string kind)
    {
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return null;
        string[] files = Directory.GetFiles(folder, kind + ".*.obb");
        if (files.Length == 0) return null;
        System.Array.Sort(files, System.StringComparer.Ordinal);
        return files[0];
    }
}
