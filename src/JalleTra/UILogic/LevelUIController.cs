/*
 * Level list item that adds nothing to the shared scroll item behaviour.
 */
using JalleTra.DataLogic;
using UnityEngine;

namespace JalleTra.UILogic
{
	public class LevelUIController : ScrollItemUIController	
	{
	}
}
