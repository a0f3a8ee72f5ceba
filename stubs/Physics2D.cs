// Stand-in for the Unity engine's 2D physics and camera: just enough for the game's board. Bodies
// fall under gravity and come to rest on axis-aligned boxes; a ray with no direction finds the box
// holding a point; the orthographic camera maps screen points to the world and tells sprites when
// they leave its view.
using System.Linq;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        internal Collider2D touching;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Solid => enabled && !isTrigger;

        internal bool Overlaps(Vector3 center, Vector2 otherSize)
        {
            const float margin = 0.0001f;
            Vector3 d = transform.position - center;
            return System.Math.Abs(d.x) < (size.x + otherSize.x) / 2 - margin && System.Math.Abs(d.y) < (size.y + otherSize.y) / 2 - margin;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public record struct Ray2D(Vector2 origin, Vector2 direction);

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>
        /// Only the point query the game makes: the direction is not followed, and the hit is the
        /// enabled box that holds the point, or none.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = Engine.Live<BoxCollider2D>().FirstOrDefault(c => c.enabled && c.Overlaps(origin, Vector2.zero)) };

        /// <summary>
        /// Moves each body by its velocity, except along frozen axes. A body whose solid box would
        /// overlap another solid box it moves towards stops against it, or where it is when they
        /// already overlap, with its velocity zeroed; its scripts get OnTriggerEnter2D when it comes
        /// to rest against a new box.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                body.velocity += gravity * deltaTime;
                Vector2 v = body.velocity;
                if (body.constraints.HasFlag(RigidbodyConstraints2D.FreezePositionX)) v.x = 0f;
                if (body.constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY)) v.y = 0f;
                Vector3 next = body.transform.position + (Vector3)(v * deltaTime);

                // Only the boxes it moves towards can stop it.
                float y = body.transform.position.y;
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                BoxCollider2D[] hits = box != null && box.Solid
                    ? Engine.Live<BoxCollider2D>().Where(c => c != box && c.Solid && c.Overlaps(next, box.size) && (v.y <= 0 ? c.transform.position.y < y : c.transform.position.y > y)).ToArray()
                    : new BoxCollider2D[0];
                BoxCollider2D contact = null;
                if (hits.Length > 0)
                {
                    contact = v.y <= 0 ? hits.MaxBy(c => c.transform.position.y) : hits.MinBy(c => c.transform.position.y);
                    float gap = (contact.size.y + box.size.y) / 2;
                    next.y = v.y <= 0 ? System.Math.Min(y, contact.transform.position.y + gap) : System.Math.Max(y, contact.transform.position.y - gap);
                    body.velocity = Vector2.zero;
                }
                body.transform.position = next;
                if (contact != null && contact != body.touching) body.gameObject.SendMessage("OnTriggerEnter2D", contact);
                body.touching = contact;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 540;
        public int pixelHeight = 960;

        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>
        /// The camera on the active object tagged "MainCamera".
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        private float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, transform.position.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, 0f);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - transform.position.y) / UnitsPerPixel + pixelHeight / 2f, 0f);

        /// <summary>
        /// A sprite's 1x1 box that leaves the main camera's view after having been in it gets
        /// OnBecameInvisible.
        /// </summary>
        internal static void CheckVisibility()
        {
            Camera camera = main;
            if (camera == null) return;
            foreach (SpriteRenderer sprite in Engine.Live<SpriteRenderer>())
            {
                Vector3 d = sprite.transform.position - camera.transform.position;
                bool inView = System.Math.Abs(d.x) < camera.orthographicSize * camera.aspect + 0.5f && System.Math.Abs(d.y) < camera.orthographicSize + 0.5f;
                if (!inView && sprite.seen) sprite.gameObject.SendMessage("OnBecameInvisible");
                sprite.seen = inView;
            }
        }
    }
}
