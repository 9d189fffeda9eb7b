/*
 * Wins when every listed object is at one of its accepted angles. StartCheck subscribes CheckWin
 * to each block's RotationChanged and EndCheck removes it. Each change re-tests the blocks in
 * order and reports a loss at the first block with no matching angle; when every block matches, it
 * reports a win. An object with an animation component is tested only under the notify mode its
 * animation settings select.
 */
using JalleTra.EventArgs;
namespace JalleTra.Minigame.WinRules.RotationRule
{
    [System.Serializable]
    public class RotationRule : WinRule
    {
        public RotationBlock[] RotationBlocks;

        public override void StartCheck()
        {
            foreach (var block in this.RotationBlocks)
            {
                block.gameplayObject.RotationChanged += this.CheckWin;
            }
        }

        public override void EndCheck()
        {
            foreach (var block in this.RotationBlocks)
            {
                block.gameplayObject.RotationChanged -= this.CheckWin;
            }
        }

        public override GameplayObject[] GetGameplayObjects()
        {
            var count = this.RotationBlocks.Length;
            var result = new GameplayObject[count];

            for (int index = 0; index < count; index++)
            {
                result[index] = this.RotationBlocks[index].gameplayObject;
            }

            return result;
        }

        private void CheckWin(GameplayObject sender, RotationChangedArgs e)
        {
            UnityEngine.Debug.Log("CheckWin: " + sender.ID.Name);

            foreach (var block in this.RotationBlocks)
            {
                bool hasSuccess = false;

                foreach (var angle in block.angles)
                {
                    GameplayObject go = block.gameplayObject;
                    // Every-frame mode tests at any time. End-frame mode tests only once the
                    // animation has stopped. Begin-frame mode covers the remaining cases. When
                    // none of these applies, no angle matches, and the continue always skips the
                    // plain test below for animated objects.
                    if (go.HasAnimationComponent)
                    {
                        var isPlaying = go.AnimationIsPlaying;
                        if (go.AnimationNotifyEveryFrame)
                        {
                            // A zero delta needs the exact angle. Otherwise the plain absolute
                            // difference must be at most delta: rotation 92 against angle 90 with
                            // delta 5 passes, while 350 against 0 differs by 350.
                            if (block.delta == 0
                                    ? go.Rotation == angle
                                    : UnityEngine.Mathf.Abs(go.Rotation - angle) <= block.delta)
                            {
                                hasSuccess = true;
                                break;
                            }
                        }
                        else if (!isPlaying && go.AnimationNotifyOnEndFrame)
                        {
                            if (block.delta == 0
                                    ? go.Rotation == angle
                                    : UnityEngine.Mathf.Abs(go.Rotation - angle) <= block.delta)
                            {
                                hasSuccess = true;
                                break;
                            }
                        }
                        else if (go.AnimationNotifyOnBeginFrame)
                        {
                            if (block.delta == 0
                                    ? go.Rotation == angle
                                    : UnityEngine.Mathf.Abs(go.Rotation - angle) <= block.delta)
                            {
                                hasSuccess = true;
                                break;
                            }
                        }
                        continue;
                    }
                    if (block.delta == 0
                            ? block.gameplayObject.Rotation == angle
                            : UnityEngine.Mathf.Abs(block.gameplayObject.Rotation - angle) <= block.delta)
                    {
                        hasSuccess = true;
                        break;
                    }
                }

                // A loss is reported on every change that leaves any block unmatched.
                if (!hasSuccess)
                {
                    this.OnCheckWinCompleted(false);
                    return;
                }

                UnityEngine.Debug.Log(block.gameplayObject.Rotation);
            }

            this.OnCheckWinCompleted(true);
        }
    }
}
