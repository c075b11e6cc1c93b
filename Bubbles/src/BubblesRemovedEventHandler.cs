using System;

namespace Bubbles
{
    /// <summary>
    /// Delegate signaturefor bubbless removed
    /// </summary>
    public delegate void BubblesRemovedEventHandler(object sender, BubblesEventArgs args);
}
