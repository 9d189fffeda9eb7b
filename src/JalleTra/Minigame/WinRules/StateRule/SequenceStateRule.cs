/*
 * Wins when the listed objects reach their expected active and visible states one after another,
 * in list order. StartCheck zeroes the progress and fail counters and subscribes to the state
 * events of the blocks and of the fail objects. Every such event goes to CheckWin. An event from
 * the expected block either advances progress or, if the state is wrong, restarts progress with a
 * loss. Any other event counts as a fail, and skipFirstFailEvent can hold the loss off for a
 * while.
 */
namespace JalleTra.Minigame.WinRules.StateRule
{
	[System.Serializable]
	public class SequenceStateRule : WinRule
	{
		[UnityEngine.SerializeField]
		public StateBlock[] StateBlocks;
		[UnityEngine.SerializeField]
		public GameplayObject[] FailGameplayObject;

		[UnityEngine.SerializeField]
		public int skipFirstFailEvent;

		/// <summary>
		/// Index of the block whose event is expected next.
		/// </summary>
		private int nextCheckIndex;
		/// <summary>
		/// Number of fails counted so far; once it is above zero, every later event counts as a
		/// fail.
		/// </summary>
		private int firstFailEvent;

		public override void StartCheck()
		{
			this.nextCheckIndex = 0;
			this.firstFailEvent = 0;

			foreach (var block in this.StateBlocks)
			{
				block.gameplayObject.IsVisibleChanged += this.GameplayObjectIsVisibleChanged;
				block.gameplayObject.IsActiveChanged += this.GameplayObjectIsActiveChanged;
			}

			foreach (var go in this.FailGameplayObject)
			{
				go.IsVisibleChanged += this.FailGameplayObjectIsVisibleChanged;
				go.IsActiveChanged += this.FailGameplayObjectIsActiveChanged;
			}
		}

		public override void EndCheck()
		{
			foreach (var block in this.StateBlocks)
			{
				block.gameplayObject.IsVisibleChanged -= this.GameplayObjectIsVisibleChanged;
				block.gameplayObject.IsActiveChanged -= this.GameplayObjectIsActiveChanged;
			}

			foreach (var go in this.FailGameplayObject)
			{
				go.IsVisibleChanged -= this.FailGameplayObjectIsVisibleChanged;
				go.IsActiveChanged -= this.FailGameplayObjectIsActiveChanged;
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
			this.CheckWin(sender);
		}

		private void GameplayObjectIsActiveChanged(InteractiveObject sender, bool isActive)
		{
			this.CheckWin(sender);
		}

		private void FailGameplayObjectIsVisibleChanged(InteractiveObject sender, bool isVisible)
		{
			this.CheckWin(sender);
		}

		private void FailGameplayObjectIsActiveChanged(InteractiveObject sender, bool isActive)
		{
			this.CheckWin(sender);
		}

		private void CheckWin(InteractiveObject sender)
		{
			// A fail object that is not in StateBlocks gives -1, which never equals
			// nextCheckIndex, so its events always count as fails.
			int blockIndex = System.Array.FindIndex(this.StateBlocks, block => block.gameplayObject == sender);

			// Example with 3 blocks and skipFirstFailEvent 2: after one in-order match, a stray
			// event sets the fail count to 1 and the sum to 2, so nothing is reported. The next
			// event of any kind raises the count to 2 and the sum to 3, which reports a loss. With
			// skipFirstFailEvent 0, a stray event reports a loss at once.
			if (this.nextCheckIndex != blockIndex && this.firstFailEvent == 0)
			{
				if (this.skipFirstFailEvent > 0 && this.firstFailEvent == 0)
				{
					this.firstFailEvent++;

					if (this.firstFailEvent + this.nextCheckIndex >= this.StateBlocks.Length)
					{
						this.OnCheckWinCompleted(false);
					}
				}
				else if (this.skipFirstFailEvent > this.firstFailEvent)
				{
					this.firstFailEvent++;

					if (this.firstFailEvent + this.nextCheckIndex >= this.StateBlocks.Length)
					{
						this.OnCheckWinCompleted(false);
					}
				}
				else
				{
					this.OnCheckWinCompleted(false);
				}

				return;
			}

			if (this.firstFailEvent > 0)
			{
				if (this.skipFirstFailEvent > this.firstFailEvent)
				{
					this.firstFailEvent++;

					if (this.firstFailEvent + this.nextCheckIndex >= this.StateBlocks.Length)
					{
						this.OnCheckWinCompleted(false);
					}
				}
				else
				{
					this.OnCheckWinCompleted(false);
				}

				return;
			}

			var block = this.StateBlocks[blockIndex];

			// An in-order event that leaves the wrong state restarts progress from the first block
			// and reports a loss.
			if (block.isActive != block.gameplayObject.IsActive || block.isVisible != block.gameplayObject.IsVisible)
			{
				this.nextCheckIndex = 0;
				this.OnCheckWinCompleted(false);
				return;
			}

			this.nextCheckIndex++;

			// Example: with three blocks, the third in-order match sets the index to 3 and reports
			// the win.
			if (this.nextCheckIndex == this.StateBlocks.Length)
			{
				this.OnCheckWinCompleted(true);
			}
		}
	}
}
