using UnityEngine;

public class RFMath
{
	/// <summary>
	/// The plane through the transform's position that faces along its forward axis.
	/// </summary>
	public static Plane CalculatePlaneFromTransform(Transform transform)
	{
		return new Plane(transform.forward, transform.position);
	}
}
