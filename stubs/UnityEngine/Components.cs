// Stand-in for the Unity engine: the built-in components the game touches (camera, physics,
// particles, renderer, audio source) and Gizmos. They keep their state and change nothing else;
// physics is the host's, which sends OnTriggerStay / OnTriggerExit2D itself.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        /// <summary>
        /// Any Camera found is taken, with no check of the MainCamera tag or of its being enabled,
        /// unlike Unity.
        /// </summary>
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
        public static Camera mainCamera { get { return main; } }

        // An orthographic camera whose height spans 2 * orthographicSize world units.
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        bool m_sleeping;

        public void Sleep() { m_sleeping = true; velocity = Vector3.zero; }
        public void WakeUp() { m_sleeping = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class ParticleSystem : Component
    {
        bool m_playing;

        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        bool m_playing;

        public bool isPlaying { get { return m_playing && clip != null; } }
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
        /// <summary>
        /// Nothing is played and isPlaying is left as it was, unlike Unity, which plays the clip
        /// once at the given volume scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
