// Stand-in for Unity's built-in components and assets: UnityEngine.Camera, Collider2D/BoxCollider2D + Physics2D
// (point queries on boxes), Sprite, TextMesh, CanvasGroup, AudioSource and AudioClip.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Engine.FindActive(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.name == "Main Camera") return c;
                    if (first is null) first = c;
                }
                return first;
            }
        }
        /// <summary>
        /// Returns the position unchanged, unlike Unity, which maps screen coordinates into world
        /// space through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Contains(Vector2 p)
        {
            Vector3 c = transform.position;
            return p.x >= c.x - size.x / 2f && p.x <= c.x + size.x / 2f && p.y >= c.y - size.y / 2f && p.y <= c.y + size.y / 2f;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Object o in Engine.FindActive(typeof(Collider2D)))
            {
                Collider2D c = (Collider2D)o;
                if (c.enabled && c.Contains(point)) hits.Add(c);
            }
            hits.Reverse();
            return hits.ToArray();
        }
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D[] all = OverlapPointAll(point);
            return all.Length > 0 ? all[0] : null;
        }
    }

    public sealed class Sprite : Object { }

    public sealed class TextMesh : Component
    {
        public string text;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }
}
