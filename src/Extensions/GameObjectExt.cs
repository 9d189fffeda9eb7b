/*
 * Tests a component's transform by adding a temporary sibling object and moving the transform to
 * the last position; ending up at index zero counts as a prefab, and the temporary object is
 * destroyed in the finally block.
 */
using UnityEngine;

namespace Extensions
{
	public static class GameObjectExt {
		
		public static bool IsPrefab(Component component) {
			GameObject tmpParent = new GameObject();
			Transform tr         = component.transform;
			try {
				tmpParent.transform.parent = tr.parent;
				int siblingIndex           = tr.GetSiblingIndex();
				tr.SetSiblingIndex(int.MaxValue);
				if(tr.GetSiblingIndex()==0) {
					return true;
				} else {
					tr.SetSiblingIndex(siblingIndex);
					return false;
				}
			} finally {
				UnityEngine.Object.DestroyImmediate(tmpParent);
			}
		}
		
	}
}
