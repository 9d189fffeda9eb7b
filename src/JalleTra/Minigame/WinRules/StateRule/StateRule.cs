/*
 * Wins when every listed object matches its expected active and visible flags at the same time.
 * StartCheck subscribes to each object's IsVisibleChanged and IsActiveChanged, and EndCheck
 * removes those handlers. Any change re-tests every block, so the order of the changes does not
 * matter.
 */
namespace JalleTra.Minigame.WinRules.StateRule
{
    [System.Serializable]
    public class StateRule : WinRule
    {
        [UnityEngine.SerializeField]
        public StateBlock[] StateBlocks;

        public override void StartCheck()
        {
            foreach (var block in this.StateBlocks)
            {
                block.gameplayObject.IsVisibleChanged += this.GameplayObjectIsVisibleChanged;
                block.gameplayObject.IsActiveChanged += this.GameplayObjectIsActiveChanged;
            }
        }

        public override void EndCheck()
        {
            foreach (var block in this.StateBlocks)
            {
                block.gameplayObject.IsVisibleChanged -= this.GameplayObjectIsVisibleChanged;
                block.gameplayObject.IsActiveChanged -= this.GameplayObjectIsActiveChanged;
            }
        }

        public override GameplayObject[] GetGameplayObjects()
        {
            var count = this.StateBlocks.Length;
            var result = new GameplayObject[count];

            for (int index = 0; index < count; index++)
            {
                result[index] = this.StateBlocks[index].gameplayObject;
            }

            return result;
        }

        private void GameplayObjectIsVisibleChanged(InteractiveObject sender, bool isVisible)
        {
            UnityEngine.Debug.Log("CheckWin: " + sender.ID.Name);
            this.CheckWin();
        }

        private void GameplayObjectIsActiveChanged(InteractiveObject sender, bool isActive)
        {
            UnityEngine.Debug.Log("CheckWin: " + sender.ID.Name);
            this.CheckWin();
        }

        private void CheckWin()
        {
            foreach (var block in this.StateBlocks)
            {
                // The first block that mismatches ends the test with a loss, and a result is
                // reported after every change. Example: with two blocks expecting active and
                // visible, a hidden second object gives a loss, and showing it gives a win.
                if (block.isActive != block.gameplayObject.IsActive ||
                        block.isVisible != block.gameplayObject.IsVisible)
                {
                    this.OnCheckWinCompleted(false);
                    return;
                }
            }

            this.OnCheckWinCompleted(true);
        }
    }
}
