/*
 * Lets an object expose its bounds as a single Rect.
 */
using System.Windows;

namespace GameLogic.Logic
{
    public interface ICollidable
    {
        Rect Rect { get; }
    }
}
