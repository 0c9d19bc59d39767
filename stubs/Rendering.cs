// Stand-in for Unity's engine: renderers, sprites, textures, the camera, the animator and particle
// systems. They keep the state the scripts read and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Renderer : Component
    {
        string layerName = "Default";

        public bool enabled { get; set; } = true;

        public string sortingLayerName
        {
            get { return layerName; }
            set
            {
                layerName = value;
                sortingLayerID = SortingLayer.NameToID(value);
            }
        }

        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class LineRenderer : Renderer
    {
    }

    public class Texture2D : Object
    {
        // Row by row from the bottom row up, as Unity stores them.
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        // Coordinates outside the texture are clamped to its edge (Unity's default wrap mode).
        public Color GetPixel(int x, int y)
        {
            return pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[Index(x, y)] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < pixels.Length)
                throw new ArgumentException("SetPixels needs " + pixels.Length + " colors.");
            Array.Copy(colors, pixels, pixels.Length);
        }

        // Unity uploads the pixels to the graphics card here; nothing is drawn in this stand-in.
        public void Apply()
        {
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            byte[] rgb = new byte[width * height * 3];
            int i = 0;
            // JPEG rows run from the top down.
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    rgb[i++] = ToByte(c.r);
                    rgb[i++] = ToByte(c.g);
                    rgb[i++] = ToByte(c.b);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                ImageWriter writer = new ImageWriter();
                writer.WriteJpg(rgb, width, height, ColorComponents.RedGreenBlue, stream, quality);
                return stream.ToArray();
            }
        }

        int Index(int x, int y)
        {
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return y * width + x;
        }

        static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }

    public class Sprite : Object
    {
        Sprite(Texture2D texture, Rect rect, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public Texture2D texture { get; }
        public Rect rect { get; }
        public float pixelsPerUnit { get; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite(texture, rect, pixelsPerUnit);
        }
    }

    public class Camera : Behaviour
    {

        // The first enabled camera on an active object tagged MainCamera, or null.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }

        // Half the view's height in world units.
        public float orthographicSize { get; set; } = 5f;

        // Screen pixels (0,0 bottom-left, Screen.width x Screen.height) to the world, through an
        // orthographic view centred on the camera; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * halfWidth;
            float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            Transform t = transform;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        // A trigger stays set until a state machine uses it; this stand-in has none.
        readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public class ParticleSystem : Component
    {
        bool running;
        float startTime;

        // Seconds the system stays alive after it is enabled (Unity's default duration is 5).
        public float duration { get; set; } = 5f;

        public bool IsAlive()
        {
            return running && Time.time - startTime < duration;
        }

        internal override void OnEngineEnable()
        {
            running = true;
            startTime = Time.time;
        }

        internal override void OnEngineDisable()
        {
            running = false;
        }
    }
}
