// Stand-in for the Unity engine: 2D physics, handed on to the Aether.Physics2D package.
using System;
using System.Collections.Generic;
using nkast.Aether.Physics2D.Collision.Shapes;
using nkast.Aether.Physics2D.Dynamics;
using nkast.Aether.Physics2D.Dynamics.Contacts;
using AVector2 = nkast.Aether.Physics2D.Common.Vector2;
using Vertices = nkast.Aether.Physics2D.Common.Vertices;

namespace UnityEngine
{
	/// <summary>
	/// Only the collider and the point are kept. Unity's RaycastHit2D also gives the normal,
	/// distance and fraction, and it converts to bool.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public static class Physics2D
	{
		internal static World s_world = new World(new AVector2(0, -9.81f));
		internal static List<Rigidbody2D> s_bodies = new List<Rigidbody2D>();
		internal static List<Collider2D> s_colliders = new List<Collider2D>();
		internal static int[] s_ignored = new int[32];
		static HashSet<Tuple<Collider2D, Collider2D>> s_touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		/// <summary>
		/// There is no third argument, so a pair once ignored can't collide again. Unity's version
		/// has an ignore flag that can undo it.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			s_ignored[layer1] |= 1 << layer2;
			s_ignored[layer2] |= 1 << layer1;
		}

		/// <summary>The nearest collider that the ray meets, or a hit with no collider.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			sync();
			RaycastHit2D hit = new RaycastHit2D();
			Vector2 end = origin + direction * (distance / direction.magnitude);
			s_world.RayCast((f, p, n, fraction) =>
			{
				hit.collider = (Collider2D)f.Tag;
				hit.point = new Vector2(p.X, p.Y);
				return fraction;
			}, toA(origin), toA(end));
			return hit;
		}

		internal static AVector2 toA(Vector2 v) { return new AVector2(v.x, v.y); }

		internal static float radians(float degrees) { return degrees * Mathf.PI / 180f; }

		/// <summary>Brings the world up to date with the objects: bodies, fixtures, moves made by code.</summary>
		internal static void sync()
		{
			s_bodies.RemoveAll(rb =>
			{
				if (rb) return false;
				if (rb.m_body != null) s_world.Remove(rb.m_body);
				return true;
			});
			foreach (Rigidbody2D rb in s_bodies) rb.push();
			s_colliders.RemoveAll(c =>
			{
				if (c) return false;
				c.detach();
				return true;
			});
			foreach (Collider2D c in s_colliders) c.build();
			foreach (Rigidbody2D rb in s_bodies) rb.applyMass();
		}

		internal static void step(float deltaTime)
		{
			sync();
			if (deltaTime <= 0) return;
			s_world.Step(deltaTime);
			foreach (Rigidbody2D rb in s_bodies)
				if (rb.m_body != null && rb.m_body.Enabled) rb.pull();

			HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
			foreach (Contact c in s_world.ContactList)
				if (c.IsTouching && c.Enabled)
					touching.Add(Tuple.Create((Collider2D)c.FixtureA.Tag, (Collider2D)c.FixtureB.Tag));
			foreach (Tuple<Collider2D, Collider2D> p in touching)
				if (!s_touching.Contains(p)) send(p, "Enter2D");
			foreach (Tuple<Collider2D, Collider2D> p in s_touching)
				if (!touching.Contains(p)) send(p, "Exit2D");
			s_touching = touching;
		}

		static void send(Tuple<Collider2D, Collider2D> p, string phase)
		{
			// Each side gets the other Collider2D, even for collisions, where Unity passes a
			// Collision2D. No Stay message is ever sent, unlike Unity.
			string message = (p.Item1.isTrigger || p.Item2.isTrigger ? "OnTrigger" : "OnCollision") + phase;
			if (p.Item1) p.Item1.gameObject.SendMessage(message, p.Item2, SendMessageOptions.DontRequireReceiver);
			if (p.Item2) p.Item2.gameObject.SendMessage(message, p.Item1, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Rigidbody2D : Component
	{
		internal Body m_body;
		internal bool m_massDirty;
		float m_mass = 1f;
		Vector2 m_syncPos;
		float m_syncRot;

		public Rigidbody2D() { Physics2D.s_bodies.Add(this); }

		internal override void onCopied()
		{
			m_body = null;
			Physics2D.s_bodies.Add(this);
		}

		public float mass
		{
			get { return m_mass; }
			set { m_mass = value; m_massDirty = true; }
		}

		Body body()
		{
			if (m_body == null) Physics2D.sync();
			return m_body;
		}

		/// <summary>
		/// This is read-only here, while Unity's velocity can also be set.
		/// </summary>
		public Vector2 velocity
		{
			get { return body() == null ? new Vector2() : new Vector2(m_body.LinearVelocity.X, m_body.LinearVelocity.Y); }
		}

		/// <summary>Degrees a second, as in Unity.</summary>
		public float angularVelocity
		{
			get { return body() == null ? 0f : m_body.AngularVelocity * 180f / Mathf.PI; }
			set { body().AngularVelocity = Physics2D.radians(value); }
		}

		public void AddForce(Vector2 force) { body().ApplyForce(Physics2D.toA(force), m_body.WorldCenter); }

		internal void push()
		{
			bool active = gameObject.activeInHierarchy;
			if (m_body == null)
			{
				if (!active) return;
				m_body = Physics2D.s_world.CreateBody(Physics2D.toA(transform.position), Physics2D.radians(transform.eulerAngles.z), BodyType.Dynamic);
				m_body.Tag = this;
				remember();
			}
			if (m_body.Enabled != active) m_body.Enabled = active;
			Vector2 p = transform.position;
			if (active && (Mathf.Abs(p.x - m_syncPos.x) > 1e-4f || Mathf.Abs(p.y - m_syncPos.y) > 1e-4f || Mathf.Abs(transform.eulerAngles.z - m_syncRot) > 1e-3f))
			{
				m_body.SetTransform(Physics2D.toA(p), Physics2D.radians(transform.eulerAngles.z));
				m_body.Awake = true;
				remember();
			}
		}

		internal void pull()
		{
			transform.position = new Vector3(m_body.Position.X, m_body.Position.Y, transform.position.z);
			transform.eulerAngles = new Vector3(0, 0, m_body.Rotation * 180f / Mathf.PI);
			remember();
		}

		void remember()
		{
			m_syncPos = transform.position;
			m_syncRot = transform.eulerAngles.z;
		}

		/// <summary>The colliders give the shape; the mass is this body's own, the inertia scaled to it.</summary>
		internal void applyMass()
		{
			if (!m_massDirty || m_body == null || m_body.Mass <= 0) return;
			float inertia = m_body.Inertia * m_mass / m_body.Mass;
			m_body.Mass = m_mass;
			m_body.Inertia = inertia;
			m_massDirty = false;
		}
	}

	/// <summary>
	/// A collider belongs to the Rigidbody2D on its object or its nearest parent, else to a static body
	/// of its own.
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal Fixture m_fixture;
		Body m_static;
		Rigidbody2D m_owner;
		Vector2 m_builtScale;
		internal bool m_dirty;

		public Collider2D() { Physics2D.s_colliders.Add(this); }

		internal override void onCopied()
		{
			m_fixture = null;
			m_static = null;
			Physics2D.s_colliders.Add(this);
		}

		internal abstract Vector2[] localPoints();

		internal abstract Shape shape(Vertices vertices, float scale);

		internal virtual float localRadius() { return 0f; }

		/// <summary>Unity's default friction.</summary>
		internal virtual float friction() { return 0.4f; }

		public Bounds bounds
		{
			get
			{
				float r = localRadius() * Mathf.Abs(transform.lossyScale().x);
				Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = -min;
				foreach (Vector2 l in localPoints())
				{
					Vector2 p = transform.TransformPoint(l);
					min = new Vector2(Math.Min(min.x, p.x - r), Math.Min(min.y, p.y - r));
					max = new Vector2(Math.Max(max.x, p.x + r), Math.Max(max.y, p.y + r));
				}
				// Only the size is filled in. The center stays at zero, whereas Unity's bounds are
				// centred on the collider.
				return new Bounds { size = max - min };
			}
		}

		internal void build()
		{
			Rigidbody2D owner = null;
			for (Transform t = transform; t != null && !owner; t = t.parent)
				owner = t.GetComponent<Rigidbody2D>();
			Body body = owner ? owner.m_body : m_static;
			if (!gameObject.activeInHierarchy || (owner && body == null))
			{
				removeFixture();
				return;
			}
			Vector2 scale = transform.lossyScale();
			if (!owner)
			{
				AVector2 p = Physics2D.toA(transform.position);
				float rot = Physics2D.radians(transform.eulerAngles.z);
				if (m_static == null)
					body = m_static = Physics2D.s_world.CreateBody(p, rot, BodyType.Static);
				else if ((m_static.Position - p).LengthSquared() > 1e-8f || Math.Abs(m_static.Rotation - rot) > 1e-5f)
					m_static.SetTransform(p, rot);
			}
			if (m_fixture == null || m_fixture.Body != body || m_owner != owner || m_dirty || scale.x != m_builtScale.x || scale.y != m_builtScale.y)
			{
				removeFixture();
				Vertices vertices = new Vertices();
				foreach (Vector2 l in localPoints())
					vertices.Add(body.GetLocalPoint(Physics2D.toA(transform.TransformPoint(l))));
				Shape s = shape(vertices, Mathf.Abs(scale.x));
				s.Density = isTrigger ? 0f : 1f;
				m_fixture = body.CreateFixture(s);
				m_fixture.Tag = this;
				m_fixture.Friction = friction();
				m_owner = owner;
				m_builtScale = scale;
				m_dirty = false;
				if (owner) owner.m_massDirty = true;
			}
			m_fixture.IsSensor = isTrigger;
			m_fixture.CollisionCategories = (Category)(1 << gameObject.layer);
			m_fixture.CollidesWith = (Category)~Physics2D.s_ignored[gameObject.layer];
		}

		void removeFixture()
		{
			if (m_fixture == null) return;
			if (m_fixture.Body.World != null) m_fixture.Body.Remove(m_fixture);
			if (m_owner) m_owner.m_massDirty = true;
			m_fixture = null;
		}

		internal void detach()
		{
			removeFixture();
			if (m_static != null) Physics2D.s_world.Remove(m_static);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2[] localPoints()
		{
			float x = size.x / 2, y = size.y / 2;
			return new Vector2[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
		}

		internal override Shape shape(Vertices vertices, float scale) { return new PolygonShape(vertices, 1f); }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2[] localPoints() { return new Vector2[] { new Vector2() }; }

		internal override float localRadius() { return radius; }

		/// <summary>A circle stands for a wheel, which rolls where Unity would hinge it: it slides freely.</summary>
		internal override float friction() { return 0f; }

		internal override Shape shape(Vertices vertices, float scale)
		{
			CircleShape circle = new CircleShape(radius * scale, 1f);
			circle.Position = vertices[0];
			return circle;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] m_points = new Vector2[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

		public Vector2[] points
		{
			// The stored array itself is handed out, so changing its elements leaves the collider
			// unmarked and unrebuilt. Unity's getter returns a copy.
			get { return m_points; }
			set { m_points = value; m_dirty = true; }
		}

		internal override Vector2[] localPoints() { return m_points; }

		internal override Shape shape(Vertices vertices, float scale) { return new ChainShape(vertices, false); }
	}
}
