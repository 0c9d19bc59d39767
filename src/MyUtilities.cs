using UnityEngine;

public class MyUtilities
{
	/// <summary>
	/// angle picks the plane: 1 gives y against z, 2 gives x against z, and anything else gives x
	/// against y.
	/// </summary>
	public static float getAxisAngle(Transform from, Vector3 targetPos, int angle)
	{
		//Get the local direction
		Vector3 temporary_target = from.InverseTransformPoint(targetPos);

		//try to find the angle from the correct angle
		if (angle < 1 || angle > 3)
		{
			//Wrong angle passed as a variable
			Debug.LogError("Tryed to get angleAxis of unknown axis. Returning z.");
		}

		//find the angle zy
		if (angle == 1)
		{
			return (Mathf.Atan2(temporary_target.y, temporary_target.z) * Mathf.Rad2Deg);
		}
		else if (angle == 2)
		{
			return (Mathf.Atan2(temporary_target.x, temporary_target.z) * Mathf.Rad2Deg);
		}
		else
		{
			return (Mathf.Atan2(temporary_target.x, temporary_target.y) * Mathf.Rad2Deg);
		}
	}

	//Raycast that only returns if the target is the closest
	//And only returns the closest hit
	//And not the self.transform
	public static bool RaycastClosest(Ray ray, float maxRange, LayerMask layerMask, Transform selfTransform, out RaycastHit closestHit)
	{
		// On false, closestHit is left as a default RaycastHit.
		closestHit = new RaycastHit();
		RaycastHit[] hitAll = Physics.RaycastAll(ray, maxRange, layerMask);
		if (hitAll.Length == 0)
		{
			return false;
		}
		// If the only hit is self, the ray missed everything else.
		if (hitAll.Length == 1 && hitAll[0].transform == selfTransform)
		{
			return false;
		}

		float distance = Mathf.Infinity;
		foreach (RaycastHit hit in hitAll)
		{
			// Self is skipped; with several hits there is always another, so true is safe to
			// return.
			if (hit.transform != selfTransform && hit.distance < distance)
			{
				distance = hit.distance;
				closestHit = hit;
			}
		}
		return true;
	}
}
