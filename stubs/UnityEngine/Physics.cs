// Stand-in for the Unity engine (not Unity itself): box colliders as axis-aligned boxes, layer
// masks and point queries. There are no bodies or forces; overlaps only send trigger messages.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class Collider2D : Behaviour
    {
        /// <summary>In the object's local units.</summary>
        public Vector2 offset;

        internal virtual Vector2 LocalSize => new Vector2(0, 0);

        /// <summary>World centre and size, after the object's position and scale.</summary>
        public Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }
        public Vector2 Size
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(System.Math.Abs(LocalSize.x * s.x), System.Math.Abs(LocalSize.y * s.y));
            }
        }

        internal bool Overlaps(Collider2D o)
        {
            Vector2 a = Center, b = o.Center, sa = Size, sb = o.Size;
            return System.Math.Abs(a.x - b.x) * 2 < sa.x + sb.x && System.Math.Abs(a.y - b.y) * 2 < sa.y + sb.y;
        }

        internal bool Contains(Vector2 p)
        {
            Vector2 c = Center, s = Size;
            return System.Math.Abs(p.x - c.x) * 2 <= s.x && System.Math.Abs(p.y - c.y) * 2 <= s.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 LocalSize => size;
    }

    public static class Physics2D
    {
        /// <summary>The newest enabled collider of an active object on the mask's layers at the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) => Engine.OverlapPoint(point, layerMask);
    }
}
