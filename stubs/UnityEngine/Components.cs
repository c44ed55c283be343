// Stand-in for Unity's built-in components and assets (Camera, renderers, Sprite, Animator,
// Rigidbody2D, colliders, AudioSource, AudioClip). Nothing is drawn or heard: a sprite or clip is a
// blank named placeholder, a playing sound is logged, and physics is gravity and velocity only.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static int pixelWidth = 720, pixelHeight = 1280;

        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Host.Objects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && gameObject.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }

        // Orthographic: pixel (0, 0) is the bottom left corner of the screen.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * pixelWidth / pixelHeight;
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x / pixelWidth * 2 - 1) * halfWidth,
                center.y + (position.y / pixelHeight * 2 - 1) * orthographicSize, center.z + position.z);
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        private readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        private Vector2 force;

        public void AddForce(Vector2 added)
        {
            force = new Vector2(force.x + added.x, force.y + added.y);
        }

        // One fixed step: a unit mass under Unity's default gravity.
        internal void Step(float deltaTime)
        {
            if (isKinematic)
                return;
            velocity = new Vector2(velocity.x + force.x * deltaTime, velocity.y + (force.y - 9.81f) * deltaTime);
            force = new Vector2(0, 0);
            transform.position = transform.position + (Vector3)velocity * deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        // A blank clip has no length: only a looping one goes on playing.
        public void Play()
        {
            isPlaying = loop;
            Debug.Log("AudioSource: " + clip.name + (loop ? " (loop)" : "") + " at volume " + volume);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
