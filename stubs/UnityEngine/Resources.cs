// Unity エンジンの代わり（スタンドイン）：Resources・PlayerPrefs・Input・Application・WWW。
// Resources はプログラムの横の Resources フォルダから読む。PlayerPrefs はファイルに保存する
// （環境変数 UNITY_PLAYERPREFS で保存先を変えられる）。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static string root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// 同じパスなら同じオブジェクト、無ければ null
        /// </summary>
        public static Object Load(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : loadFile(file);
        }

        public static T Load<T>(string path) where T : Object
        {
            // Unity skips assets of another type at the same path; here only the first file found
            // is tried, so a wrong type gives null.
            return Load(path) as T;
        }

        /// <summary>
        /// フォルダ（スプライトアトラス）なら中のファイルを番号順に読む
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir))
            {
                T one = Load<T>(path);
                return one == null ? new T[0] : new T[] { one };
            }
            return Directory.GetFiles(dir).OrderBy(f => Regex.Replace(Path.GetFileNameWithoutExtension(f), @"\d+", m => m.Value.PadLeft(9, '0')), StringComparer.Ordinal)
                .Select(loadFile).OfType<T>().ToArray();
        }

        /// <summary>
        /// This does nothing, so the cache keeps every loaded asset, while Unity frees assets that
        /// are no longer used.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        private static Object loadFile(string file)
        {
            Object asset;
            if (cache.TryGetValue(file, out asset))
            {
                return asset;
            }
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".xml" || ext == ".txt")
            {
                asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else if (ext == ".png")
            {
                // Every png gets fixed 64 by 64 bounds whatever the image, unlike Unity, which
                // derives them from the texture size and pixels per unit.
                asset = new Sprite { bounds = new Bounds { size = new Vector3(64, 64, 0) } };
            }
            else if (ext == ".wav" || ext == ".ogg")
            {
                asset = new AudioClip();
            }
            else if (ext == ".mat")
            {
                asset = new Material { shader = new Shader { name = File.ReadAllText(file).Trim() } };
            }
            else if (ext == ".controller")
            {
                asset = new RuntimeAnimatorController();
            }
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(file);
                cache[file] = asset;
            }
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> keys;
        private static string loadedFile;

        private static string file
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> data
        {
            get
            {
                if (keys == null || loadedFile != file)
                {
                    loadedFile = file;
                    keys = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return keys;
            }
        }

        public static bool HasKey(string key)
        {
            return data.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            return data.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            data[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(data));
        }
    }

    public static class Input
    {
        /// <summary>
        /// 起動側がタップ・ドラッグの位置を入れる
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("URL: " + url);
        }
    }

    public static class WWW
    {
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
