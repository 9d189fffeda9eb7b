/*
 * Wins when every listed object sits on one of its accepted positions. StartCheck subscribes
 * CheckWin to each block's PositionChanged and EndCheck removes it. Each move re-tests all blocks
 * and reports a loss at the first block that matches none of its positions; when every block
 * matches, it reports a win.
 */
using JalleTra.EventArgs;
namespace JalleTra.Minigame.WinRules.PositionRule
{
    [System.Serializable]
    public class PositionRule : WinRule
    {
        [UnityEngine.SerializeField]
        public PositionBlock[] PositionBlocks;

        public override void StartCheck()
        {
            foreach (var block in this.PositionBlocks)
            {
                block.gameplayObject.PositionChanged += this.CheckWin;
            }
        }

        public override void EndCheck()
        {
            foreach (var block in this.PositionBlocks)
            {
                block.gameplayObject.PositionChanged -= this.CheckWin;
            }
        }

        public override GameplayObject[] GetGameplayObjects()
        {
            var count = this.PositionBlocks.Length;
            var result = new GameplayObject[count];

            for (int index = 0; index < count; index++)
            {
                result[index] = this.PositionBlocks[index].gameplayObject;
            }

            return result;
        }

        private void CheckWin(GameplayObject sender, PositionChangedArgs e)
        {
            UnityEngine.Debug.Log("CheckWin: " + sender.ID.Name);

            foreach (var block in this.PositionBlocks)
            {
                bool hasSuccess = false;

                foreach (var position in block.positions)
                {
                    // A zero delta needs an exact position. Otherwise the Magnitude of the
                    // difference must be at most delta, so with delta 5 a difference of magnitude
                    // 5 passes and one of 5.1 fails.
                    if (block.deltaDistance == 0
                            ? block.gameplayObject.Position == position
                            : (block.gameplayObject.Position - position).Magnitude <= block.deltaDistance)
                    {
                        hasSuccess = true;
                        break;
                    }
                }

                if (!hasSuccess)
                {
                    // A result is reported after every move, so listeners get a loss for each move
                    // that does not complete the puzzle.
                    this.OnCheckWinCompleted(false);
                    return;
                }
            }

            this.OnCheckWinCompleted(true);
        }
    }
}
