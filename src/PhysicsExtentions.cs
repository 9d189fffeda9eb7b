/*
 * Wraps Unity raycasts with debug line drawing. The first overload returns the nearest hit whose
 * transform is not the ignored one and draws a blue line to it; the second draws the ray and
 * defers to Physics.Raycast.
 */
using UnityEngine;

public static class PhysicsExtentions
{
	public static bool Raycast(Transform ignoreObjTransform, Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask, Color color)
	{
		Debug.DrawLine(origin, origin + direction * distance, color, 1);
		Debug.DrawLine(origin, origin + direction * distance / 10, Color.green ,2);
		// Infinity means no usable hit; it stays so when there are no hits or all hit the ignored
		// transform.
		float hitDistance = float.PositiveInfinity;
		RaycastHit[] hits = Physics.RaycastAll(origin, direction, distance, layerMask);
		hitInfo = new RaycastHit();

		foreach (RaycastHit hit in hits)
		{
			// RaycastAll returns hits in no guaranteed order, so the loop keeps the smallest
			// distance.
			if (hit.transform != ignoreObjTransform && hitDistance > hit.distance)
			{
				hitDistance = hit.distance;
				hitInfo = hit;
			}
		}

		if (hitDistance != float.PositiveInfinity)
		{
			Debug.DrawLine(origin, origin + direction * hitInfo.distance, Color.blue, 1);
		}

		return hitDistance != float.PositiveInfinity;
	}

	public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
	{
		Debug.DrawLine(origin, origin + direction * distance, Color.red, 0.5f);
		return Physics.Raycast(origin, direction, distance, layerMask);
	}
}
