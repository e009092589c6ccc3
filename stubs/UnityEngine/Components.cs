// Stand-in for the Unity engine's built-in components and assets. They keep what the scripts set,
// for reading; there is no rendering, physics, animation or sound behind them: the host sends the
// trigger, mouse and animation events with SendMessage, as the engine would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    /// <summary>
    /// Art is a blank placeholder: a name and an empty texture.
    /// </summary>
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }
        public Texture GetTexture(int nameID) { return textures.GetValueOrDefault(nameID); }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.GetValueOrDefault(name); }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        private Material _material;

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public bool fixedAngle;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// The Rigidbody2D on this object or the nearest parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Rigidbody2D body = null;
                for (Transform t = transform; t != null && body == null; t = t.parent)
                    body = t.GetComponent<Rigidbody2D>();
                return body;
            }
        }
    }

    /// <summary>
    /// Orthographic: orthographicSize world units from the screen's centre to its top.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unit, centre.y + (position.y - Screen.height / 2f) * unit, centre.z + position.z);
        }
    }

    /// <summary>
    /// Plays nothing; the host sends a clip's events to the object itself.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;

        public void Play(int stateNameHash)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
