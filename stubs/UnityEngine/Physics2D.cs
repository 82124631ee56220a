// Stand-in for Unity's colliders (UnityEngine): 2D shapes in the world that a touch can hit.
namespace UnityEngine {
	// The 3D collider; the game's objects use 2D ones.
	public class Collider : Component {
		public bool enabled = true;
	}

	public class Collider2D : Behaviour {
		public Vector2 center;

		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.zero); } }
		public virtual bool OverlapPoint(Vector2 point) {
			var b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	// Sized to the sprite when it is added, as Unity does.
	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;

		internal override void OnAdded() {
			var sprite = GetComponent<SpriteRenderer>();
			if (sprite == null || sprite.sprite == null) return;
			size = sprite.sprite.bounds.size;
			center = sprite.sprite.bounds.center;
		}

		public override Bounds bounds {
			get {
				var scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
			}
		}
	}

	// The outline of the sprite; here its box.
	public class PolygonCollider2D : BoxCollider2D { }

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		float worldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * worldRadius * 2f); } }
		public override bool OverlapPoint(Vector2 point) {
			return Vector2.Distance(point, transform.TransformPoint(center)) <= worldRadius;
		}
	}
}
