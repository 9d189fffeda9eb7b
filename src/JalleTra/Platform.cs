/*
 * Fixes the current platform at compile time as the Android value.
 */
using UnityEngine;

namespace JalleTra
{
	public class Platform 
	{
		public const Platforms CurrentPlatform = Platforms.Android;
	}
}
