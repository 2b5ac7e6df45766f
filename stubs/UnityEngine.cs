// Stand-in for the Unity engine: only the members that the plugins call. Coroutines run at once to
// their end, and web requests read file:// urls, so every request is done when SendWebRequest returns.
using System;
using System.Collections;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class WaitUntil
    {
        internal readonly Func<bool> condition;

        public WaitUntil(Func<bool> predicate) => condition = predicate;
    }

    public class Object
    {
        // Memory here is the garbage collector's, so there is nothing to free.
        public static void Destroy(Object obj)
        {
        }
    }

    public class MonoBehaviour : Object
    {
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner)
                {
                    StartCoroutine(inner);
                }
                // Nothing else runs while a coroutine runs here, so a condition that is false now stays false.
                else if (routine.Current is WaitUntil wait && !wait.condition())
                {
                    throw new InvalidOperationException("A coroutine waits on a condition that nothing can meet.");
                }
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public abstract class Texture : Object
    {
        public int width { get; }
        public int height { get; }
        // Row by row from the bottom row up, as the engine counts y.
        internal readonly Color[] pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels[y * width + x];
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        public void Apply()
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, from.GetPixel((int)source.x + x, (int)source.y + y));
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = GetPixel(x, y);
                    builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, height - 1 - y);
                }
            }
            return builder.Save();
        }

        internal static Texture2D DecodePNG(byte[] data)
        {
            Png png = Png.Open(data);
            Texture2D texture = new Texture2D(png.Width, png.Height);
            for (int y = 0; y < png.Height; y++)
            {
                for (int x = 0; x < png.Width; x++)
                {
                    Pixel p = png.GetPixel(x, png.Height - 1 - y);
                    texture.SetPixel(x, y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
                }
            }
            return texture;
        }

        static byte ToByte(float value) => (byte)Math.Round(Math.Max(0f, Math.Min(1f, value)) * 255);
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }

    public static class Graphics
    {
        // Draws source scaled to the target's size, taking the nearest pixel.
        public static void Blit(Texture source, RenderTexture dest)
        {
            for (int y = 0; y < dest.height; y++)
            {
                for (int x = 0; x < dest.width; x++)
                {
                    dest.pixels[y * dest.width + x] = source.GetPixel(x * source.width / dest.width, y * source.height / dest.height);
                }
            }
        }
    }

    public class AsyncOperation
    {
        // The operation is done when it is handed out, so a handler runs as soon as it is added.
        public event Action<AsyncOperation> completed
        {
            add => value(this);
            remove { }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        internal byte[] data;

        public UnityWebRequest(string url) => this.url = url;

        // A test sets this to make every request fail as a lost connection does.
        public static bool Offline { get; set; }
        public bool isNetworkError { get; private set; }
        // Only file:// urls are read here, and they have no HTTP status.
        public bool isHttpError => false;
        public string error { get; private set; }

        public AsyncOperation SendWebRequest()
        {
            try
            {
                data = Offline ? throw new IOException("Cannot connect to destination host") : File.ReadAllBytes(new Uri(url).LocalPath);
            }
            catch (Exception ex)
            {
                isNetworkError = true;
                error = ex.Message;
            }
            return new AsyncOperation();
        }

        public void Dispose() => data = null;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www) => Texture2D.DecodePNG(www.data);
    }
}
