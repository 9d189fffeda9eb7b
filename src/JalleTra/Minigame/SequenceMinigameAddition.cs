/*
 * Makes a puzzle restart after a wrong result. It takes its Minigame's rule and the IResettable
 * components of that minigame's gameplay objects. On every loss from the rule, it ends checking,
 * resets those components and starts checking again.
 */
namespace JalleTra.Minigame
{
    public class SequenceMinigameAddition : UnityEngine.MonoBehaviour
    {
        private WinRule _winRule;
        private IResettable[] _iResettableObjects;

        private void Awake()
        {
            // Needs a Minigame on the same GameObject.
            var minigame = this.GetComponent<Minigame>();
            this._winRule = minigame.WinRule;
            var gameplayObjects = minigame.GetGameplayObjects();
            var resettableObjects = new System.Collections.Generic.List<IResettable>();

            for (int i = 0, count = gameplayObjects.Length; i < count; i++)
            {
                resettableObjects.AddRange(gameplayObjects[i].GetIResettableComponents());
            }

            this._iResettableObjects = resettableObjects.ToArray();
            this._winRule.CheckWinCompleted += this.WinRuleCheckWinCompleted;
        }

        private void WinRuleCheckWinCompleted(WinRule sender, CheckWinArgs e)
        {
            if (!e.IsWin)
            {
                // Ending before the resets and starting after them keeps reset changes from being
                // checked. It also lets a rule clear its counters again, as SequenceStateRule does
                // in StartCheck.
                this._winRule.EndCheck();

                for (int indexResettable = 0, countResettable = this._iResettableObjects.Length; indexResettable < countResettable;
                     indexResettable++)
                {
                    this._iResettableObjects[indexResettable].Reset();
                }

                this._winRule.StartCheck();
            }
        }

		private void OnDestroy()
		{
			this._winRule.CheckWinCompleted -= this.WinRuleCheckWinCompleted;
		}
	}
}
