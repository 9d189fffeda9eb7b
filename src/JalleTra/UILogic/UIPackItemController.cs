/*
 * Shows one pack tile in the pack list: its name, a ribbon and a circle mask, styled as open, open
 * and complete, or closed. A tap opens the level select scene for that pack. The tap checks
 * PackConfigManager rather than the locally stored state.
 */
using UnityEngine;
using JalleTra;

namespace JalleTra.UILogic
{
	public class UIPackItemController : MonoBehaviour
	{
		public UISprite ribbonSprite;	
		
		public UILabel packNameLabel;
		
		public UISprite ribbonCloseCrossSprite;
		
		public UISprite circleMaskSprite;

		public UISprite gameImageSprite;
		
		private bool isOpen;

		private bool isComplete;

		private int packIndex;

		private string txtOpenRibbonSpriteName = "ribbon_open";
		private string txtCloseRibbonSpriteName = "ribbon_close";
		private string txtCircleMaskCompleteSpriteName = "circle_mask_complete";
		private string txtCircleMaskOpenSpriteName = "circle_mask_open";

		public int PackIndex
		{
			get { return packIndex; }
			set { packIndex = value; }
		}

		void Awake()
		{
			// Every tile starts styled as closed until a caller sets its real state.
			SetItemState(false, false);
		}
		
		public void OnClick() {
			// Whether the pack is open is read from PackConfigManager, so a tile that still looks
			// closed can be entered if the pack has since been unlocked. The chosen pack index is
			// stored for the level select scene to use.
			if(PackConfigManager.Instance.GetPackByIndex(packIndex).IsPackOpen)
			{
				PackConfigManager.Instance.ActualPackIndex = packIndex;
				Application.LoadLevel("SelectLevelMenu");
			}
		}

		public string PackName
		{
			get { return packNameLabel.text; }
			set { packNameLabel.text = value; }
		}

		/// <summary>
		/// Open and complete shows the complete mask at full opacity. Open but incomplete shows the
		/// open mask at 0.4. Closed shows the cross and the open mask at 0.1. The complete flag is
		/// stored when the tile is closed but changes nothing visible.
		/// </summary>
		public void SetItemState(bool bIsOpen, bool bIsComplete)
		{
			isOpen = bIsOpen;
			isComplete = bIsComplete;
			if(isOpen)
			{
				ribbonSprite.spriteName = txtOpenRibbonSpriteName;
				ribbonCloseCrossSprite.enabled = false;
				if(isComplete)
				{
					circleMaskSprite.spriteName = txtCircleMaskCompleteSpriteName;
					circleMaskSprite.alpha = 1.0f;
				}
				else
				{
					circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
					circleMaskSprite.alpha = 0.4f;
				}
			}
			else {
				
				ribbonSprite.spriteName = txtCloseRibbonSpriteName;
				ribbonCloseCrossSprite.enabled = true;
				circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
				circleMaskSprite.alpha = 0.1f;
			}
		}

		public bool IsPackOpen()
		{
			return isOpen;
		}

		public bool IsPackComplete()
		{
			return isComplete;
		}
	}
}
