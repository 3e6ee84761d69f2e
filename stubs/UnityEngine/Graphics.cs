// Plain stand-in of the Unity engine (Unity is not on these machines): cameras, textures (PNG through
// StbImageSharp / StbImageWriteSharp), sprites, immediate-mode GUI fed by the host's clicks, gizmos recorded,
// and WWW as a real HTTP GET pointed at this machine by the GAME_SERVER_PORT setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color32[width * height];
        }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, while Unity clamps or repeats them
        /// according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Does nothing here because GetPixel and EncodeToPNG read the pixel array directly, while
        /// Unity needs Apply to upload changes to the GPU.
        /// </summary>
        public void Apply() { }
        // Reads the screen; nothing is rendered here, so the screen is black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }
        // PNG rows run top to bottom; Unity's run bottom to top.
        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[(height - 1 - y) * width + x]; int i = (y * width + x) * 4;
                    data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b; data[i + 3] = format == TextureFormat.RGB24 ? (byte)255 : c.a;
                }
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            width = img.Width; height = img.Height; pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[(height - 1 - y) * width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// pixelsPerUnit is ignored and not stored, unlike Unity's Sprite, which keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public class GUIStyle { }

    /// <summary>Immediate-mode GUI: a Button is true when the host's click of this frame falls in its rect (the first one takes it).</summary>
    public static class GUI
    {
        static bool clickFree;
        internal static void BeginFrame() => clickFree = Input.GetMouseButtonUp(0);
        public static bool Button(Rect r, string text, GUIStyle style)
        {
            var m = Input.mousePosition;
            if (!clickFree || !r.Contains(new Vector2(m.x, Screen.height - m.y))) return false;
            clickFree = false;
            return true;
        }
        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the texture in the rect.
        /// </summary>
        public static void DrawTexture(Rect r, Texture image) { }
    }

    /// <summary>Records what OnDrawGizmos draws.</summary>
    public static class Gizmos
    {
        public struct Shape { public string kind; public Vector3 from, to; public float radius; public Color color; }
        public static readonly List<Shape> drawn = new List<Shape>();
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(new Shape { kind = "Line", from = from, to = to, color = color });
        public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add(new Shape { kind = "WireSphere", from = center, to = center, radius = radius, color = color });
    }

    /// <summary>A real HTTP GET; the scripts' hosts are pointed at 127.0.0.1:GAME_SERVER_PORT (default 8089), the server stand-in.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<HttpResponseMessage> request;
        byte[] body;
        string err;
        bool finished;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            var port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            var u = new Uri(url);
            var local = "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "8089" : port) + u.PathAndQuery;
            request = client.GetAsync(local);
        }

        void Finish()
        {
            if (finished || !request.IsCompleted) return;
            finished = true;
            if (request.IsFaulted || request.IsCanceled) { err = request.Exception?.GetBaseException().Message ?? "Request canceled"; body = new byte[0]; return; }
            var r = request.Result;
            body = r.Content.ReadAsByteArrayAsync().Result;
            if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
        }
        // The stand-in lets the request finish within the frame that waits for it.
        internal void WaitBriefly() { try { request.Wait(TimeSpan.FromSeconds(10)); } catch (AggregateException) { } }

        public bool isDone { get { Finish(); return finished; } }
        /// <summary>
        /// Only 0 or 1 here, while Unity's progress reports intermediate values during the
        /// download.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public string error { get { Finish(); return err; } }
        public byte[] bytes { get { Finish(); return body ?? new byte[0]; } }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }
}
