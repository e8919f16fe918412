// Stand-in for Unity (UnityEngine): 2D box colliders on layers, and the one physics query this game calls.
namespace UnityEngine
{
    public struct LayerMask
    {
        int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public struct Bounds
    {
        Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void Expand(Vector3 amount)
        {
            extents += amount * 0.5f;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        /// <summary>
        /// The box ignores the transform's scale, unlike Unity's collider bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public static class Physics2D
    {
        // The first enabled box of an active object on one of the mask's layers that overlaps the area.
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Vector2 min = new Vector2(System.Math.Min(pointA.x, pointB.x), System.Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(System.Math.Max(pointA.x, pointB.x), System.Math.Max(pointA.y, pointB.y));
            foreach (GameObject o in Engine.objects)
            {
                // Only a BoxCollider2D can be found, and boxes that merely touch an edge don't
                // count.
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                if (box && box.enabled && o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
                {
                    Bounds b = box.bounds;
                    if (b.min.x < max.x && b.max.x > min.x && b.min.y < max.y && b.max.y > min.y)
                    {
                        return box;
                    }
                }
            }
            return null;
        }
    }
}
