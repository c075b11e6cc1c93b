// Stand-in for Spritehand.FarseerHelper, the Silverlight helper on Farseer: a behaviour marks the
// canvas of the physics world, another marks each body on it. The controller turns every marked
// element into a PhysicsSprite (the element moved into a canvas at its place) with a body of its
// bounds (an Ellipse as a circle), steps the world once a frame, copies the positions back and
// raises Initialized, Collision and TimerLoop. World coordinates are the canvas' pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;

namespace Spritehand.FarseerHelper
{
    /// <summary>Makes its canvas the physics world (PhysicsControllerMain.PhysicsControllerProperty).</summary>
    public class PhysicsControllerBehavior : Behavior<Canvas>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            new PhysicsControllerMain(AssociatedObject);
        }
    }

    /// <summary>Makes its element a body of the world of the canvas it sits in.</summary>
    public class PhysicsObjectBehavior : Behavior<FrameworkElement>
    {
        internal static readonly DependencyProperty ObjectProperty = DependencyProperty.RegisterAttached("PhysicsObject", typeof(PhysicsObjectBehavior), typeof(PhysicsObjectBehavior), null);

        public bool IsStatic { get; set; }
        public bool IsSensor { get; set; }
        public double Mass { get; set; } = 1;
        public double RestitutionCoefficient { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SetValue(ObjectProperty, this);
        }
    }

    public class PhysicsControllerMain
    {
        public static readonly DependencyProperty PhysicsControllerProperty = DependencyProperty.RegisterAttached("PhysicsController", typeof(PhysicsControllerMain), typeof(PhysicsControllerMain), null);

        public delegate void InitializedHandler(object source);
        public delegate void CollisionHandler(PhysicsSprite sprite1, PhysicsSprite sprite2);
        public delegate void TimerLoopHandler(object source);

        /// <summary>Once, after the sprites of the canvas exist.</summary>
        public event InitializedHandler Initialized;
        /// <summary>When two bodies begin touching; a moving body is named before a static one.</summary>
        public event CollisionHandler Collision;
        /// <summary>After each step.</summary>
        public event TimerLoopHandler TimerLoop;

        public Dictionary<string, PhysicsSprite> PhysicsObjects { get; } = new Dictionary<string, PhysicsSprite>();
        public World Simulator { get; } = new World();

        readonly Canvas canvas;
        bool started;

        internal PhysicsControllerMain(Canvas canvas)
        {
            this.canvas = canvas;
            canvas.SetValue(PhysicsControllerProperty, this);
            canvas.Loaded += (s, e) =>
            {
                CompositionTarget.Rendering -= Step;
                CompositionTarget.Rendering += Step;
                if (started) return;
                started = true;
                AddPhysicsBodyForCanvasWithBehaviors(canvas);
                canvas.Dispatcher.BeginInvoke(() => Initialized?.Invoke(this));
            };
            canvas.Unloaded += (s, e) => CompositionTarget.Rendering -= Step;
        }

        public static PhysicsControllerMain FindController(UIElement element) => element.GetValue(PhysicsControllerProperty) as PhysicsControllerMain;

        /// <summary>A point relative to the controller's canvas in world coordinates (the same pixels).</summary>
        public Vector2 ScreenToWorld(Point point) => new Vector2((float)point.X, (float)point.Y);

        /// <summary>Makes a sprite and body of every element below root that carries a PhysicsObjectBehavior.</summary>
        public void AddPhysicsBodyForCanvasWithBehaviors(Canvas root)
        {
            foreach (var element in Marked(root).ToList()) Add(element, (PhysicsObjectBehavior)element.GetValue(PhysicsObjectBehavior.ObjectProperty));
        }

        public void DeletePhysicsObject(string name)
        {
            if (!PhysicsObjects.TryGetValue(name, out var sprite)) return;
            Simulator.RemoveBody(sprite.BodyObject);
            canvas.Children.Remove(sprite);
            PhysicsObjects.Remove(name);
        }

        static IEnumerable<FrameworkElement> Marked(DependencyObject e)
        {
            if (e is FrameworkElement fe && fe.GetValue(PhysicsObjectBehavior.ObjectProperty) != null) { yield return fe; yield break; }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                foreach (var m in Marked(VisualTreeHelper.GetChild(e, i))) yield return m;
        }

        void Add(FrameworkElement element, PhysicsObjectBehavior marks)
        {
            var r = element.TransformToVisual(canvas).TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
            var body = new Body
            {
                Position = new Vector2((float)(r.X + r.Width / 2), (float)(r.Y + r.Height / 2)),
                Width = (float)r.Width, Height = (float)r.Height,
                Shape = element is Ellipse ? ShapeType.Circle : ShapeType.Polygon,
                IsStatic = marks.IsStatic, IsSensor = marks.IsSensor,
                Mass = (float)marks.Mass, Restitution = (float)marks.RestitutionCoefficient,
            };
            var sprite = new PhysicsSprite(element.Name, body);
            var parent = (Panel)element.Parent;
            int index = parent == canvas ? canvas.Children.IndexOf(element) : canvas.Children.Count;
            parent.Children.Remove(element);
            Canvas.SetLeft(element, 0);
            Canvas.SetTop(element, 0);
            sprite.Children.Add(element);
            canvas.Children.Insert(index, sprite);
            Simulator.Bodies.Add(body);
            PhysicsObjects.Add(sprite.Name, sprite);
            sprite.Update();
        }

        void Step(object sender, EventArgs e)
        {
            foreach (var c in Simulator.Step(1 / 60f))
            {
                var s1 = PhysicsObjects.Values.FirstOrDefault(p => p.BodyObject == c.A);
                var s2 = PhysicsObjects.Values.FirstOrDefault(p => p.BodyObject == c.B);
                if (s1 == null || s2 == null) continue;
                if (c.A.IsStatic && !c.B.IsStatic) (s1, s2) = (s2, s1);
                Collision?.Invoke(s1, s2);
            }
            foreach (var sprite in PhysicsObjects.Values.ToList()) sprite.Update();
            TimerLoop?.Invoke(this);
        }
    }

    /// <summary>A body and the canvas that holds its element; Position is the body's centre on the world canvas.</summary>
    public class PhysicsSprite : Canvas
    {
        public Body BodyObject { get; }
        public Vector2 Position => BodyObject.Position;

        internal PhysicsSprite(string name, Body body)
        {
            Name = name;
            BodyObject = body;
            Width = body.Width;
            Height = body.Height;
        }

        internal void Update()
        {
            SetLeft(this, Position.X - Width / 2);
            SetTop(this, Position.Y - Height / 2);
        }
    }
}
