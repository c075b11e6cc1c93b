/*
 * Carries the details of one collision: the colliding element, the element it hit, a rectangle and
 * a Vector2D normal. All four are set once in the constructor, and the private setters keep them
 * read-only for other code.
 */
using System.Windows;
using System.Windows.Interactivity;



namespace GameLogic.Logic
{
    public class CollisionInformation
    {
        public Rect CollisionRect { get; private set; }
        public FrameworkElement CollidingElement { get; private set; }
        public FrameworkElement HitElement { get; private set; }
        public Vector2D Normal { get; private set; }

        public CollisionInformation(FrameworkElement collidingElement, FrameworkElement hitElement, Rect collisionRect, Vector2D normal)
        {
            this.CollidingElement = collidingElement;
            this.HitElement = hitElement;
            this.CollisionRect = collisionRect;
            this.Normal = normal;
        }
    }   

}
