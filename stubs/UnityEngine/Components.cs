// Stand-in for the Unity engine (not the engine itself): no graphics or sound. Sprites and clips are
// placeholders with a name; an AudioSource writes what it plays to the player's output.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Vector2 size;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);

        /// <summary>Centred on the position: the sprite's size times the scale.</summary>
        public Bounds bounds => new Bounds(transform.position, sprite == null ? new Vector3() :
            new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0f));
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size;

        public Bounds bounds => new Bounds(transform.position, new Vector3(size.x, size.y, 0f));

        public bool OverlapPoint(Vector2 point)
        {
            return System.Math.Abs(point.x - transform.position.x) <= size.x / 2f && System.Math.Abs(point.y - transform.position.y) <= size.y / 2f;
        }
    }

    /// <summary>The speaker's stand-in: Play writes "♪ clip" to the player's output.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Player.Output.WriteLine("♪ " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>Screen units map 1:1 to world units.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        internal static KeyCode keyDown;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>True for exactly one frame after the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == keyDown;
        }
    }
}
