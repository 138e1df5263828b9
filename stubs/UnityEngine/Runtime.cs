// Stand-in for Unity's runtime services and assets: Debug, Application, Screen, Time, Resources, TextAsset,
// Shader, Material, textures, Sprite, JsonUtility, SerializeField, SystemLanguage and Canvas. Application,
// Screen and Time hold what the host sets; Resources reads the build output's Resources folder.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Japanese, Unknown }

    public static class Application
    {
        /// <summary>
        /// This is a writable field that the host sets. In Unity, persistentDataPath is a read-only
        /// property chosen by the platform.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "PushAdGame");

        public static SystemLanguage systemLanguage = SystemLanguage.English;
    }

    public static class Screen
    {
        public static int width = 1080;

        public static int height = 1920;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class Resources
    {
        // Reads the file of that name, any extension, from the Resources folder beside the build output.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0)
            {
                return null;
            }
            if (typeof(T) == typeof(Shader))
            {
                return new Shader { name = Path.GetFileName(path) } as T;
            }
            // Any T other than Shader or TextAsset gets null from the as cast, so a texture never
            // loads here, though Unity would load it.
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(files[0]) } as T;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader ?? throw new ArgumentNullException(nameof(shader));
        }

        public Shader shader { get; }

        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        static readonly byte[] s_PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Takes the size from PNG data; false for bytes that are not an image.
        public bool LoadImage(byte[] data)
        {
            // Only PNG is recognised, and only its size is read. Unity's LoadImage also decodes
            // JPG data and fills the pixels.
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(s_PngSignature))
            {
                return false;
            }
            width = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height)
        {
            return new RenderTexture { width = width, height = height };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name, texture = texture };
        }
    }

    public enum RenderMode { ScreenSpaceOverlay }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public int sortingOrder { get; set; }
    }
}
