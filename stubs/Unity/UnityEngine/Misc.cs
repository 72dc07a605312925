// Stand-in for Unity's Application, Debug, Screen, QualitySettings, assets (Sprite, Texture2D, Material, TextAsset, audio, Animator), attributes and device calls.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Log,
        Exception
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum ShadowQuality
    {
        Disable,
        All
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_Identifier;

        public static event LogCallback logMessageReceived;

        // Stand-in flag: set by Quit, read by the host's loop.
        public static bool IsQuitting { get; internal set; }

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            // This always gives Simplified Chinese, whereas Unity reports the language of the
            // device.
            get { return SystemLanguage.ChineseSimplified; }
        }

        // Settable here; defaults to MYLIFE_APP_ID or "com.mylife.game".
        public static string identifier
        {
            get { return s_Identifier ?? Setting("MYLIFE_APP_ID") ?? "com.mylife.game"; }
            set { s_Identifier = value; }
        }

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, where the platform fixes this folder, the path comes from
                // MYLIFE_DATA or a SaveData folder under the working directory, and the folder is
                // created on every read.
                string path = Setting("MYLIFE_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            // This is the folder of the running program with no trailing separator, not Unity's
            // game data folder.
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static void Quit()
        {
            IsQuitting = true;
        }

        internal static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public sealed class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    // Writes to stderr only when MYLIFE_LOG is set; always raises Application.logMessageReceived.
    public static class Debug
    {
        private static readonly Logger s_Logger = new Logger();

        public static Logger unityLogger
        {
            get { return s_Logger; }
        }

        public static void Log(object message) { Write(LogType.Log, message, string.Empty); }
        public static void LogError(object message) { Write(LogType.Error, message, string.Empty); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty); }

        private static void Write(LogType type, object message, string stackTrace)
        {
            if (!s_Logger.logEnabled)
            {
                return;
            }
            string text = message == null ? "Null" : message.ToString();
            if (Application.Setting("MYLIFE_LOG") != null)
            {
                Console.Error.WriteLine("[" + type + "] " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : string.Empty));
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // The screen is fixed at 1080 by 1920 at 480 dpi, whereas Unity reports the real
            // display.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }

        public static float dpi
        {
            get { return 480f; }
        }

        public static int sleepTimeout { get; set; } = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        // Takes the size from the PNG header; the pixels themselves are not kept.
        public bool LoadImage(byte[] data)
        {
            if (!Png.ReadSize(data, out int w, out int h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }

        /// <summary>
        /// This gives a white greyscale PNG of the texture's size, not the texture's pixels as
        /// Unity encodes them.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return Png.Blank(width, height);
        }
    }

    public sealed class Sprite : Object
    {
    }

    // Nothing is drawn here, so shader properties have no effect.
    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader.name;
        }

        public void SetFloat(string name, float value)
        {
        }
    }

    // Shaders are only names here.
    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader, whereas Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(m_Bytes); }
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
        }
    }

    // Nothing is heard here: playing starts and ends at once.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying
        {
            get { return false; }
        }

        public void Play()
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
    }

    // Has no controller: the current state counts as a one-second clip started when the animator was enabled.
    public sealed class Animator : Behaviour
    {
        private float m_EnabledAt;

        private void OnEnable()
        {
            m_EnabledAt = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(Time.time - m_EnabledAt);
        }
    }

    public static class ScreenCapture
    {
        // No pixels are rendered here: the screen reads back as a blank screen-sized texture.
        public static Texture2D CaptureScreenshotAsTexture()
        {
            return new Texture2D(Screen.width, Screen.height);
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// This only logs the call, whereas Unity vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    // No Java here: a static call is logged and does nothing.
    public class AndroidJavaClass
    {
        private readonly string m_ClassName;

        public AndroidJavaClass(string className)
        {
            m_ClassName = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    // Immediate-mode GUI is not drawn, so no button is ever pressed.
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped, whereas Unity's RangeAttribute keeps them in public fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
    }

    // Minimal PNG writer and header reader for placeholder images.
    internal static class Png
    {
        private static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] s_Crc;

        public static bool ReadSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(s_Signature))
            {
                return false;
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        // A white greyscale image.
        public static byte[] Blank(int width, int height)
        {
            var raw = new byte[(width + 1) * height];
            for (int y = 0; y < height; y++)
            {
                raw.AsSpan(y * (width + 1) + 1, width).Fill(255);
            }
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            var png = new MemoryStream();
            png.Write(s_Signature, 0, s_Signature.Length);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void Chunk(Stream stream, string type, byte[] data)
        {
            var block = new byte[data.Length + 12];
            WriteInt(block, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, block, 4);
            data.CopyTo(block, 8);
            WriteInt(block, block.Length - 4, (int)Crc(block, 4, data.Length + 4));
            stream.Write(block, 0, block.Length);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc(byte[] buffer, int offset, int count)
        {
            if (s_Crc == null)
            {
                s_Crc = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    s_Crc[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                crc = s_Crc[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
    }
}
