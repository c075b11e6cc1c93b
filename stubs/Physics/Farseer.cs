// Stand-in for Farseer Physics (FarseerPhysics.*), plain and headless: a world of unrotated boxes
// and circles measured in canvas pixels (y down), with gravity, forces, a capped mouse spring,
// semi-implicit integration, contacts that push overlapping bodies apart with bounce and friction,
// and bodies that fall asleep at rest. Only what the projects call is public.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    public class World
    {
        internal Vector2 Gravity = new Vector2(0, 500);
        internal readonly List<Body> Bodies = new List<Body>();
        internal readonly List<Joint> Joints = new List<Joint>();
        readonly HashSet<(Body, Body)> touching = new HashSet<(Body, Body)>();

        public void AddJoint(Joint joint) => Joints.Add(joint);
        public void RemoveJoint(Joint joint) => Joints.Remove(joint);

        internal void RemoveBody(Body body)
        {
            Bodies.Remove(body);
            Joints.RemoveAll(j => j.Body == body);
            touching.RemoveWhere(p => p.Item1 == body || p.Item2 == body);
        }

        /// <summary>One step of dt seconds; returns the pairs that began touching in it.</summary>
        internal List<Contact> Step(float dt)
        {
            foreach (var j in Joints) if (j.Body.Awake) j.Apply();
            foreach (var b in Bodies) b.Integrate(dt, Gravity);
            for (int it = 0; it < 4; it++)
                foreach (var c in Pairs())
                    if (c.Depth > 0 && !c.A.IsSensor && !c.B.IsSensor) Resolve(c);
            var begun = new List<Contact>();
            foreach (var c in Pairs())
            {
                var key = (c.A, c.B);
                if (c.Depth > -0.5f) { if (touching.Add(key)) begun.Add(c); }
                else if (c.Depth < -1) touching.Remove(key);
            }
            foreach (var b in Bodies) b.UpdateSleep(dt);
            return begun;
        }

        IEnumerable<Contact> Pairs()
        {
            for (int i = 0; i < Bodies.Count; i++)
                for (int k = i + 1; k < Bodies.Count; k++)
                    if (Bodies[i].Awake || Bodies[k].Awake) yield return Collision.Narrowphase.Collide(Bodies[i], Bodies[k]);
        }

        static void Resolve(Contact c)
        {
            Body a = c.A, b = c.B;
            if (!a.IsStatic && !a.Awake) a.Awake = true;
            if (!b.IsStatic && !b.Awake) b.Awake = true;
            float ia = a.InvMass, ib = b.InvMass;
            if (ia + ib == 0) return;
            var n = c.Normal;
            var push = n * (c.Depth / (ia + ib));
            a.Position -= push * ia;
            b.Position += push * ib;
            var rv = b.LinearVelocity - a.LinearVelocity;
            float vn = Vector2.Dot(rv, n);
            if (vn >= 0) return;
            float e = -vn < 30 ? 0 : Math.Max(a.Restitution, b.Restitution);
            float jn = -(1 + e) * vn / (ia + ib);
            var t = new Vector2(-n.Y, n.X);
            float mu = (float)Math.Sqrt(a.Friction * b.Friction);
            float jt = Math.Clamp(-Vector2.Dot(rv, t) / (ia + ib), -jn * mu, jn * mu);
            var impulse = n * jn + t * jt;
            a.LinearVelocity -= impulse * ia;
            b.LinearVelocity += impulse * ib;
        }
    }

    public class Body
    {
        internal Vector2 Position, LinearVelocity, Force;
        internal float Width, Height, Restitution, Friction = 0.2f;
        internal ShapeType Shape;
        internal bool IsStatic, IsSensor;
        bool awake = true;
        float sleepTime;

        /// <summary>An asleep body neither moves nor is moved until something wakes it; putting it to sleep stops it.</summary>
        public bool Awake
        {
            get => awake && !IsStatic;
            set { awake = value; sleepTime = 0; if (!value) { LinearVelocity = Vector2.Zero; Force = Vector2.Zero; AngularVelocity = 0; } }
        }

        public float Mass { get; internal set; } = 1;
        /// <summary>Kept as set; the stand-in's bodies do not rotate.</summary>
        public float AngularVelocity { get; set; }
        internal float InvMass => Awake ? 1 / Mass : 0;

        /// <summary>Adds a force for the next step and wakes the body (the point gives no torque here).</summary>
        public void ApplyForce(ref Vector2 force, ref Vector2 point)
        {
            if (IsStatic) return;
            if (!awake) Awake = true;
            Force += force;
        }

        internal void Integrate(float dt, Vector2 gravity)
        {
            if (!Awake) return;
            LinearVelocity += (gravity + Force / Mass) * dt;
            Position += LinearVelocity * dt;
            Force = Vector2.Zero;
        }

        internal void UpdateSleep(float dt)
        {
            if (!Awake) return;
            sleepTime = LinearVelocity.Length() < 2 ? sleepTime + dt : 0;
            if (sleepTime > 0.5f) Awake = false;
        }
    }
}

namespace FarseerPhysics.Dynamics.Joints
{
    using FarseerPhysics.Dynamics;

    public abstract class Joint
    {
        internal Body Body;
        internal abstract void Apply();
    }

    /// <summary>Pulls a point of the body toward WorldAnchorB as a damped spring (5 Hz, ratio 0.7) whose force is capped at MaxForce.</summary>
    public class FixedMouseJoint : Joint
    {
        readonly Vector2 localAnchor;
        Vector2 target;

        public FixedMouseJoint(Body body, Vector2 worldAnchor)
        {
            Body = body;
            localAnchor = worldAnchor - body.Position;
            target = worldAnchor;
        }

        public float MaxForce { get; set; }

        /// <summary>Setting the target wakes the body, so the spring acts again.</summary>
        public Vector2 WorldAnchorB { get => target; set { Body.Awake = true; target = value; } }

        internal override void Apply()
        {
            float omega = 2 * MathF.PI * 5, m = Body.Mass;
            var f = (target - (Body.Position + localAnchor)) * (m * omega * omega) - Body.LinearVelocity * (2 * m * 0.7f * omega);
            if (f.Length() > MaxForce) f *= MaxForce / f.Length();
            Body.Force += f;
        }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    using FarseerPhysics.Dynamics;

    /// <summary>Two bodies, the normal from A to B and how deep they overlap (negative: the gap).</summary>
    internal class Contact
    {
        internal Body A, B;
        internal Vector2 Normal;
        internal float Depth;
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    internal enum ShapeType { Polygon, Circle }
}

namespace FarseerPhysics.Collision
{
    using FarseerPhysics.Dynamics;

    internal static class Narrowphase
    {
        internal static Contact Collide(Body a, Body b)
        {
            var c = new Contact { A = a, B = b };
            var d = b.Position - a.Position;
            if (a.Shape == ShapeType.Circle && b.Shape == ShapeType.Circle)
            {
                float dist = d.Length();
                c.Normal = dist > 0 ? d / dist : Vector2.UnitY;
                c.Depth = (a.Width + b.Width) / 2 - dist;
            }
            else if (a.Shape == ShapeType.Circle || b.Shape == ShapeType.Circle)
            {
                Body circle = a.Shape == ShapeType.Circle ? a : b, box = circle == a ? b : a;
                var rel = circle.Position - box.Position;
                float hw = box.Width / 2, hh = box.Height / 2, r = circle.Width / 2;
                var q = new Vector2(Math.Clamp(rel.X, -hw, hw), Math.Clamp(rel.Y, -hh, hh));
                Vector2 n;
                if (q == rel)
                {
                    float dx = hw - Math.Abs(rel.X), dy = hh - Math.Abs(rel.Y);
                    n = dx < dy ? new Vector2(rel.X < 0 ? -1 : 1, 0) : new Vector2(0, rel.Y < 0 ? -1 : 1);
                    c.Depth = r + Math.Min(dx, dy);
                }
                else
                {
                    var v = rel - q;
                    float dist = v.Length();
                    n = v / dist;
                    c.Depth = r - dist;
                }
                c.Normal = circle == b ? n : -n;
            }
            else
            {
                float ox = (a.Width + b.Width) / 2 - Math.Abs(d.X), oy = (a.Height + b.Height) / 2 - Math.Abs(d.Y);
                c.Normal = ox < oy ? new Vector2(d.X < 0 ? -1 : 1, 0) : new Vector2(0, d.Y < 0 ? -1 : 1);
                c.Depth = Math.Min(ox, oy);
            }
            return c;
        }
    }
}

// The projects import these namespaces without calling anything in them.
namespace FarseerPhysics { internal static class Imported { } }
namespace FarseerPhysics.Common { internal static class Imported { } }
namespace FarseerPhysics.Common.Decomposition { internal static class Imported { } }
namespace FarseerPhysics.Common.PhysicsLogic { internal static class Imported { } }
namespace FarseerPhysics.Controllers { internal static class Imported { } }
namespace FarseerPhysics.Factories { internal static class Imported { } }
namespace FarseerPhysics.DebugView { internal static class Imported { } }
