// Stand-in for System.Windows.Interactivity (Blend SDK): behaviors, triggers and actions attached
// to elements in XAML or code.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class AttachableCollection<T> : ObservableCollection<T> where T : DependencyObject, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }
        internal void Attach(DependencyObject owner) { AssociatedObject = owner; foreach (var i in this) i.Attach(owner); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); if (AssociatedObject != null) item.Attach(AssociatedObject); }
        protected override void RemoveItem(int index) { var i = this[index]; base.RemoveItem(index); i.Detach(); }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior> { }
    public sealed class TriggerCollection : AttachableCollection<TriggerBase> { }
    public class TriggerActionCollection : AttachableCollection<TriggerAction> { }

    public abstract class Behavior : DependencyObject, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }
        /// <summary>
        /// Replaces any earlier owner without a check; Blend's Behavior throws when it is already
        /// attached elsewhere or the object doesn't fit Behavior&lt;T&gt;'s type, while here a
        /// wrong type fails only at the cast in AssociatedObject.
        /// </summary>
        public void Attach(DependencyObject d) { AssociatedObject = d; OnAttached(); }
        public void Detach() { OnDetaching(); AssociatedObject = null; }
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : DependencyObject, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }
        public TriggerActionCollection Actions { get; } = new TriggerActionCollection();
        public void Attach(DependencyObject d) { AssociatedObject = d; Actions.Attach(d); OnAttached(); }
        /// <summary>
        /// Leaves the Actions attached to the old element; Blend's trigger detaches its actions as
        /// well.
        /// </summary>
        public void Detach() { OnDetaching(); AssociatedObject = null; }
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected void InvokeActions(object parameter)
        {
            foreach (var a in Actions.ToList()) a.CallInvoke(parameter);
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public abstract class TriggerAction : DependencyObject, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }
        public bool IsEnabled { get; set; } = true;
        public void Attach(DependencyObject d) { AssociatedObject = d; OnAttached(); }
        public void Detach() { OnDetaching(); AssociatedObject = null; }
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected abstract void Invoke(object parameter);
        internal void CallInvoke(object parameter) { if (IsEnabled) Invoke(parameter); }
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public static class Interaction
    {
        static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), null);
        static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), null);

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var c = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (c == null) { c = new BehaviorCollection(); obj.SetValue(BehaviorsProperty, c); c.Attach(obj); }
            return c;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var c = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (c == null) { c = new TriggerCollection(); obj.SetValue(TriggersProperty, c); c.Attach(obj); }
            return c;
        }
    }
}

namespace Microsoft.Expression.Interactivity.Layout
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    /// <summary>
    /// Stand-in for Blend's drag behavior (Microsoft.Expression.Interactions): while the finger is
    /// down on the element, the element follows it by a translation composed onto its RenderTransform;
    /// with ConstrainToParentBounds it stays inside its parent.
    /// </summary>
    public class MouseDragElementBehavior : Behavior<FrameworkElement>
    {
        Point grab;

        public bool ConstrainToParentBounds { get; set; }

        protected override void OnAttached()
        {
            AssociatedObject.MouseLeftButtonDown += OnDown;
            AssociatedObject.MouseMove += OnMove;
        }

        void OnDown(object sender, MouseButtonEventArgs e)
        {
            grab = e.GetPosition(AssociatedObject);
            AssociatedObject.CaptureMouse();
        }

        // The capture, which the finger's release ends, is what marks a drag.
        void OnMove(object sender, MouseEventArgs e)
        {
            if (InputState.Captured != AssociatedObject) return;
            var parent = AssociatedObject.Parent as FrameworkElement;
            var finger = e.GetPosition(parent);
            var at = AssociatedObject.TransformToVisual(parent).Transform(new Point(0, 0));
            double x = finger.X - grab.X, y = finger.Y - grab.Y;
            if (ConstrainToParentBounds && parent != null)
            {
                x = Math.Max(0, Math.Min(x, parent.ActualWidth - AssociatedObject.ActualWidth));
                y = Math.Max(0, Math.Min(y, parent.ActualHeight - AssociatedObject.ActualHeight));
            }
            var m = AssociatedObject.RenderTransform?.Value ?? Matrix.Identity;
            AssociatedObject.RenderTransform = new MatrixTransform { Matrix = Matrix.Multiply(m, new Matrix(1, 0, 0, 1, x - at.X, y - at.Y)) };
        }
    }
}
