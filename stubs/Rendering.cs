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
        private bool rendererEnabled = true;
        private string layerName = "Default";
        private int layerId;
        private int order;

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        public string sortingLayerName
        {
            get { return layerName; }
            set
            {
                layerName = value;
                layerId = SortingLayer.NameToID(value);
            }
        }

        public int sortingLayerID
        {
            get { return layerId; }
            set { layerId = value; }
        }

        public int sortingOrder
        {
            get { return order; }
            set { order = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite currentSprite;
        private Color currentColor = Color.white;
        private bool flippedX;
        private bool flippedY;

        public Sprite sprite
        {
            get { return currentSprite; }
            set { currentSprite = value; }
        }

        public Color color
        {
            get { return currentColor; }
            set { currentColor = value; }
        }

        public bool flipX
        {
            get { return flippedX; }
            set { flippedX = value; }
        }

        public bool flipY
        {
            get { return flippedY; }
            set { flippedY = value; }
        }
    }

    public class LineRenderer : Renderer
    {
    }

    public class Texture2D : Object
    {
        private readonly int textureWidth;
        private readonly int textureHeight;
        // Row by row from the bottom row up, as Unity stores them.
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
            pixels = new Color[width * height];
        }

        public int width
        {
            get { return textureWidth; }
        }

        public int height
        {
            get { return textureHeight; }
        }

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
            {
                throw new ArgumentException("SetPixels needs " + pixels.Length + " colors.");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        // Unity uploads the pixels to the graphics card here; nothing is drawn in this stand-in.
        public void Apply()
        {
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            byte[] rgb = new byte[textureWidth * textureHeight * 3];
            int i = 0;
            // JPEG rows run from the top down.
            for (int y = textureHeight - 1; y >= 0; y--)
            {
                for (int x = 0; x < textureWidth; x++)
                {
                    Color c = pixels[y * textureWidth + x];
                    rgb[i++] = ToByte(c.r);
                    rgb[i++] = ToByte(c.g);
                    rgb[i++] = ToByte(c.b);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                ImageWriter writer = new ImageWriter();
                writer.WriteJpg(rgb, textureWidth, textureHeight, ColorComponents.RedGreenBlue, stream, quality);
                return stream.ToArray();
            }
        }

        private int Index(int x, int y)
        {
            x = Math.Clamp(x, 0, textureWidth - 1);
            y = Math.Clamp(y, 0, textureHeight - 1);
            return y * textureWidth + x;
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }

    public class Sprite : Object
    {
        private Texture2D spriteTexture;
        private Rect spriteRect;
        private float spritePixelsPerUnit;

        private Sprite()
        {
        }

        public Texture2D texture
        {
            get { return spriteTexture; }
        }

        public Rect rect
        {
            get { return spriteRect; }
        }

        public float pixelsPerUnit
        {
            get { return spritePixelsPerUnit; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.spriteTexture = texture;
            sprite.spriteRect = rect;
            sprite.spritePixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    public class Camera : Behaviour
    {
        private bool isOrthographic;
        private float size = 5f;

        // The first enabled camera on an active object tagged MainCamera, or null.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic
        {
            get { return isOrthographic; }
            set { isOrthographic = value; }
        }

        // Half the view's height in world units.
        public float orthographicSize
        {
            get { return size; }
            set { size = value; }
        }

        // Screen pixels (0,0 bottom-left, Screen.width x Screen.height) to the world, through an
        // orthographic view centred on the camera; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = size;
            float halfWidth = size * Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * halfWidth;
            float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            Transform t = transform;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }
    }

    public class Animator : Behaviour
    {
        private float playSpeed = 1f;
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        // A trigger stays set until a state machine uses it; this stand-in has none.
        private readonly HashSet<string> triggers = new HashSet<string>();

        public float speed
        {
            get { return playSpeed; }
            set { playSpeed = value; }
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }
    }

    public class ParticleSystem : Component
    {
        // Seconds the system stays alive after it is enabled (Unity's default duration is 5).
        private float lifetime = 5f;
        private bool running;
        private float startTime;

        public float duration
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        public bool IsAlive()
        {
            return running && Time.time - startTime < lifetime;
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
