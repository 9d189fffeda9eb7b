using JalleTra.Math;

namespace JalleTra.EventArgs
{
	/// <summary>
	/// A gameplay object's position before and after a change.
	/// </summary>
	public class PositionChangedArgs : System.EventArgs
	{
		public PositionChangedArgs(Vector2i oldPosition, Vector2i newPosition)
		{
			OldPosition = oldPosition;
			NewPosition = newPosition;
		}

		public Vector2i OldPosition { get; private set; }

		public Vector2i NewPosition { get; private set; }
	}
}
