/*
 * Base for win rules. Subclasses subscribe in StartCheck, unsubscribe in EndCheck and call
 * OnCheckWinCompleted with a result. That method raises CheckWinCompleted with a CheckWinArgs when
 * anyone is subscribed. The base rule checks nothing and lists no objects.
 */
namespace JalleTra.Minigame
{
    [System.Serializable]
    public class WinRule : UnityEngine.ScriptableObject
    {
        public event System.Action<WinRule, CheckWinArgs> CheckWinCompleted;

        public virtual void StartCheck() { }
        public virtual void EndCheck() { }

        public virtual GameplayObject[] GetGameplayObjects()
        {
            return null;
        }

        protected void OnCheckWinCompleted(bool isWin)
        {
            if (this.CheckWinCompleted != null)
            {
                this.CheckWinCompleted(this, new CheckWinArgs(isWin));
            }
        }
    }

    public class CheckWinArgs : System.EventArgs
    {
        public CheckWinArgs(bool isWin)
        {
            this.IsWin = isWin;
        }

        public bool IsWin
        {
			get;
            private set;
        }
    }
}
