using System.IO;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Set from World.debug; turns on the game's debug logging.
    /// </summary>
    public static bool debug;

    /// <summary>
    /// The folder for cached downloads, made if missing, ending with a separator.
    /// </summary>
    public static string GetCachePath()
    {
        string path = Path.Combine(Application.temporaryCachePath, "cache") + "/";
        Directory.CreateDirectory(path);
        return path;
    }
}
