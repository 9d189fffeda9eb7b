namespace JalleTra.EventArgs
{
	/// <summary>
	/// A gameplay object's rotation in degrees before and after a change.
	/// </summary>
	public class RotationChangedArgs : System.EventArgs
	{
		public RotationChangedArgs(int oldRotation, int newRotation)
		{
			OldRotation = oldRotation;
			NewRotation = newRotation;
		}

		public int OldRotation { get; private set; }

		public int NewRotation { get; private set; }
	}
}
