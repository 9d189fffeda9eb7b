/*
 * Sets the UIRoot's manual height in Awake from the screen's height-to-width ratio. Ratios near
 * 16:10 or 16:9 get 1136, and all others get 1024.
 */
using UnityEngine;

namespace JalleTra.UILogic
{
	public class UIController : MonoBehaviour
	{
		enum DeviceScreenHeight
		{
			iPhone4 = 960,
			iPhone5 = 1136,
			iPad2 = 1024,
			iPadRetina = 2048
		}

		[SerializeField]
		private UIAtlas[] refAtlases;

		/// <summary>
		/// Ratios of the long side to the short side. They are compared against Screen.height /
		/// Screen.width.
		/// </summary>
		private static class DeviceScreenAspectRatio
		{
			public const float _4x3 = 1.3333334f;
			public const float _16x10 = 1.6f;
			public const float _16x9 = 1.7777778f;
			public const float _15x9 = 1.6666666f;
		}

		enum UIScreenHeight
		{
			Default = 1024,
			iPhone5 = 1136,
		}

		void Awake()
		{
			UIRoot root = this.GetComponent<UIRoot>();
			root.manualHeight = (int)ScreenHeight;
		}

		private UIScreenHeight ScreenHeight
		{
			get
			{
				float epsilon = 5f/100f;
				// Each ratio matches within ±5%. For 4:3 that is 1.2667 to 1.4, for 16:10 it is
				// 1.52 to 1.68, and for 16:9 it is 1.6889 to 1.8667. For example, 640×1136 gives k
				// = 1.775, which falls in the 16:9 band and returns 1136. A landscape screen gives
				// k below 1 and falls through to Default.
				float k = (float)Screen.height / (float)Screen.width;
				if(k < (DeviceScreenAspectRatio._4x3 + DeviceScreenAspectRatio._4x3 * epsilon)
				   && k > (DeviceScreenAspectRatio._4x3 - DeviceScreenAspectRatio._4x3 * epsilon))
				{
					return UIScreenHeight.Default;
				}
				
				if(k < (DeviceScreenAspectRatio._16x10 + DeviceScreenAspectRatio._16x10 * epsilon)
				   && k > (DeviceScreenAspectRatio._16x10 - DeviceScreenAspectRatio._16x10 * epsilon))
				{
					return UIScreenHeight.iPhone5;
				}
				
				if(k < (DeviceScreenAspectRatio._16x9 + DeviceScreenAspectRatio._16x9 * epsilon)
				   && k > (DeviceScreenAspectRatio._16x9 - DeviceScreenAspectRatio._16x9 * epsilon))
				{
					return UIScreenHeight.iPhone5;
				}
				else {
					return UIScreenHeight.Default;
				}
			}
		}
	}
}
