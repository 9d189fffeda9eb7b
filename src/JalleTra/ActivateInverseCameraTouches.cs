/*
 * Turns on inverse touches for UICamera through its static flag and reports success; this action
 * only sets the flag.
 */
using JalleTra.Minigame;
namespace JalleTra
{
	[System.Serializable]
	public class ActivateInverseCameraTouches : GameplayAction
	{

	    public override bool Invoke()
        {
            UnityEngine.Debug.Log("ACTION! Activate inverse touches on camera");
            UICamera.IsInverseTouchActive = true;
            return true;
        }
    }
}
