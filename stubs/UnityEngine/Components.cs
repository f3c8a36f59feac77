// Stand-ins for Unity's built-in components. Plain: they hold their values; nothing is drawn,
// nothing moves by physics, no sound is heard (AudioSource only keeps the last clip played).
// Contacts come from the host (Host.Collide, Host.Trigger); Physics2D.CircleCast hits nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// In this stub material is a plain property that stays null until set, unlike Unity, where
        /// reading Renderer.material makes and returns a copy of the shared material.
        /// </summary>
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public enum LineTextureMode { Tile = 1 }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int numCornerVertices { get; set; }
        public LineTextureMode textureMode { get; set; }
        public int positionCount
        {
            get { return points.Count; }
            set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); }
        }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
        /// <summary>
        /// The widths are thrown away in this stub, unlike Unity's SetWidth, which sets the line's
        /// start and end widths.
        /// </summary>
        public void SetWidth(float start, float end) { }
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public void Play() { }
    }

    public class CanvasGroup : Component
    {
        [SerializeField] float m_Alpha = 1;
        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public void Play() { Host.lastSound = clip; }
        public void PlayOneShot(AudioClip c) { Host.lastSound = c; }
    }

    // ---- 2D physics: values only ----

    public class Rigidbody2D : Component
    {
        [SerializeField] Vector2 m_Velocity;
        [SerializeField] float m_GravityScale = 1;
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        /// <summary>A force on a body of mass 1, acting over one fixed step (0.02 s).</summary>
        public void AddForce(Vector2 force)
        {
            m_Velocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
    }
    public class CircleCollider2D : Collider2D { }
    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) => default(RaycastHit2D);
    }
}
