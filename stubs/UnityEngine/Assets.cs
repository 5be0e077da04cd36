// Stand-in for the Unity engine (UnityEngine): assets and Resources.Load from src/Assets/Resources
// (a path is the file's name without its extension), TextAsset, Sprite, Texture2D, AudioClip, Font, AudioSource.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        /// <summary>
        /// The bytes property re-encodes the text as UTF-8, unlike Unity, which gives the file's
        /// own bytes; a .bytes file is read as text here, so binary content does not come back
        /// unchanged.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    /// <summary>A texture of a size; the stand-in renderer draws nothing, so its pixels stay blank.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// In this stub the format and mipChain arguments are ignored, unlike Unity, which uses
        /// them for the pixel layout and the mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Rect textureRect => rect;

        /// <summary>
        /// In this stub the pivot argument is ignored, unlike Unity, which stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? string.Empty };
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Font : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>Clips played on this source, in order (the stand-in has no speaker).</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void Play()
        {
            // In this stub isPlaying stays true until Stop is called, unlike Unity, where it turns
            // false when a clip that does not loop ends.
            isPlaying = clip != null;
            Played.Add(clip);
            Debug.Log("[Sound] " + (clip != null ? clip.name : "(none)") + (loop ? " (loop)" : string.Empty));
        }

        public void Stop() { isPlaying = false; }
    }

    public static class Resources
    {
        /// <summary>The folder Resources.Load reads (the game's src/Assets/Resources).</summary>
        public static string Root = FindRoot();

        static string FindRoot()
        {
            string env = Environment.GetEnvironmentVariable("SOLLEREN_RESOURCES");
            if (!string.IsNullOrEmpty(env)) return env;
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string p = Path.Combine(dir.FullName, "src", "Assets", "Resources");
                if (Directory.Exists(p)) return p;
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets", "Resources");
        }

        static readonly string[] s_TextExt = { ".json", ".txt", ".html", ".htm", ".csv", ".bytes", ".xml" };
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };
        static readonly string[] s_AudioExt = { ".wav", ".mp3", ".ogg" };

        public static Object Load(string path) =>
            (Object)Load<TextAsset>(path) ?? (Object)Load<Sprite>(path) ?? Load<AudioClip>(path);

        public static T Load<T>(string path) where T : Object
        {
            string file = Find(path, ExtensionsFor(typeof(T)));
            return file == null ? null : (T)Make(typeof(T), file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path.TrimEnd('/'));
            if (!Directory.Exists(dir))
            {
                T one = Load<T>(path);
                return one == null ? new T[0] : new[] { one };
            }
            string[] exts = ExtensionsFor(typeof(T));
            return Directory.GetFiles(dir).Where(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)Make(typeof(T), f)).ToArray();
        }

        static string[] ExtensionsFor(Type t) =>
            t == typeof(TextAsset) ? s_TextExt : t == typeof(AudioClip) ? s_AudioExt : s_ImageExt;

        static string Find(string path, string[] exts)
        {
            string basePath = Path.Combine(Root, path.TrimStart('/'));
            string dir = Path.GetDirectoryName(basePath);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(basePath);
            return exts.Select(e => Path.Combine(dir, name + e)).FirstOrDefault(File.Exists);
        }

        static Object Make(Type t, string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (t == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = name };
            // In this stub a clip's length comes from its file size (a 176400-byte file gives 2
            // seconds), unlike Unity, which takes it from the decoded audio.
            if (t == typeof(AudioClip)) return new AudioClip { name = name, length = new FileInfo(file).Length / 88200f };
            var (w, h) = ImageSize(file);
            var tex = new Texture2D(w, h) { name = name };
            if (t == typeof(Texture2D)) return tex;
            return new Sprite { name = name, texture = tex, rect = new Rect(0, 0, w, h) };
        }

        /// <summary>Reads the width and height of a PNG from its header (other images count as 1x1).</summary>
        static (int, int) ImageSize(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return ((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
            return (1, 1);
        }
    }
}
