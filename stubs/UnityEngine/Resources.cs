// Stand-in for the Unity engine: Resources and TextAsset. A path loads the prefab template the host
// registered for it, else a file Resources/<path>.* beside the binaries (text, or a PNG/JPEG as a
// Texture2D), else null, as a missing asset loads in Unity.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_bytes;
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject prefab = Host.FindPrefab(path);
            if (prefab != null) return prefab;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            if (files.Length == 0) return null;
            byte[] data = File.ReadAllBytes(files[0]);
            string ext = Path.GetExtension(files[0]).ToLowerInvariant();
            Object asset;
            if (ext == ".png" || ext == ".jpg")
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(data);
                asset = tex;
            }
            else asset = new TextAsset { m_bytes = data };
            asset.name = Path.GetFileName(full);
            return asset;
        }

        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }
    }
}
