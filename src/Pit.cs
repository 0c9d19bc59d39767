/*
 * Surrounds the pit with numberOfArea PitArea instances at evenly spaced angles on an ellipse with
 * radii radiusX and radiusY.
 */
using UnityEngine;

public class Pit : MonoBehaviour
{
	[SerializeField]
	private GameObject PitArea_PREFAB;
	[SerializeField]
	private int numberOfArea;

	[SerializeField]
	private float radiusX;
	[SerializeField]
	private float radiusY;

    void Start()
    {
		for (int i = 0; i < numberOfArea; i++) 
		{
			// numberOfArea 4 places areas at 0, 90, 180 and 270 degrees.
			float theta = 2 * Mathf.PI / numberOfArea * i;
			GameObject auxObject = Instantiate (PitArea_PREFAB);
				
			auxObject.transform.SetParent (transform);
				
			//set position and position around the first position
			auxObject.transform.localPosition = new Vector3 (Mathf.Cos (theta) * radiusX, Mathf.Sin (theta) * radiusY, 0);
		}
    }
}
