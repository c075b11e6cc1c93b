using System;

namespace Bubbles
{	public class BubblesEventArgs : EventArgs
	{
		private int _bubbleCount;

		/// <summary>
		/// Set from the count of the list passed to RemoveBubbles.
		/// </summary>
		public int BubbleCount
		{
			get { return _bubbleCount; }
			set { _bubbleCount = value; }
		}
	}
}
