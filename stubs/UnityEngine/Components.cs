// Stand-in for the Unity engine's assets and components (UnityEngine): sprites, renderers, particles,
// sound, animation and 2D physics bodies and colliders. Engine.cs moves the bodies.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class Texture2D : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    /// <summary>Nothing is drawn here, so emitted particles are not kept.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public void Emit(int count) { }
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            // Prints the clip's name instead of playing it. A muted source prints nothing,
            // matching Unity, where mute silences the source.
            if (!mute) Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic;

        /// <summary>One physics step of the force.</summary>
        public void AddForce(Vector2 force) => velocity += force * (Time.deltaTime / mass);
    }

    /// <summary>usedByEffector makes a solid collider one-way, as a platform effector does.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger, usedByEffector;
        public Vector2 offset;
        /// <summary>
        /// Rotation is ignored here: the offset is only scaled, and every box stays axis-aligned,
        /// while Unity also rotates colliders with their transform.
        /// </summary>
        internal Vector2 Center => transform.position + Vector3.Scale(transform.lossyScale, offset);
        internal abstract void Bounds(out Vector2 min, out Vector2 max);

        internal virtual Vector2 Closest(Vector2 p)
        {
            Bounds(out var min, out var max);
            return new Vector2(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            min = Center - new Vector2(WorldRadius, WorldRadius);
            max = Center + new Vector2(WorldRadius, WorldRadius);
        }

        internal override Vector2 Closest(Vector2 p)
        {
            var d = p - Center;
            return d.magnitude <= WorldRadius ? p : Center + d.normalized * WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector2 half = (Vector2)Vector3.Scale(transform.lossyScale, size) * 0.5f;
            min = Center - half;
            max = Center + half;
        }
    }

    /// <summary>Tested as the box around its points.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            var s = transform.lossyScale;
            min = Center + new Vector2(points.Min(p => p.x) * s.x, points.Min(p => p.y) * s.y);
            max = Center + new Vector2(points.Max(p => p.x) * s.x, points.Max(p => p.y) * s.y);
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }
}
