/*
 * Eases the camera toward target each frame unless the level is paused. It aims at target plus
 * offset, optionally pushed toward the cursor, and moves there at a rate of 7*deltaTime. It then
 * optionally adds decaying random shake. CameraBound.Clamp runs after the follow and again after
 * the shake, so both moves pass through the bound clamp.
 */
using UnityEngine;

public class CameraPan : MonoBehaviour 
{
	private CameraBound camBound;

	public Transform target;
	public Vector2 offset;
	private float shake;

	public bool offsetShake = true;
	public bool offsetMouse = true;
	public float panFactor = 1f;

    void Awake()
	{
		camBound = GetComponent<CameraBound> ();
	}

    void Update()
	{
        if (LevelManager.instance.paused)
        {
            return;
        }
		if (!target) 
		{
			return;
		}

		Vector3 targetPos = new Vector3(offset.x, offset.y, transform.position.z);

		if (offsetMouse) 
		{
			targetPos += addMouseOffset ();
		}

		transform.position = Vector3.Lerp(transform.position, target.position + targetPos, 7* Time.deltaTime);
		camBound.Clamp ();

		if (offsetShake) 
		{
			transform.position += addShake ();
		}
		camBound.Clamp ();
    }

	Vector3 addShake()
	{
		if (shake > 0) 
		{
			// Each axis jitters within ±shake, and the amplitude drops by 2 per second;
			// setShake(1) fades out in half a second.
			Vector3 shakePos = new Vector3 (Random.Range (-shake, shake), Random.Range (-shake, shake), 0);
			shake -= 2 * Time.deltaTime;

			return shakePos;
		} 
		return Vector3.zero;
	}

	Vector3 addMouseOffset()
	{
		// Clamping to the screen keeps a cursor outside the window from panning past the screen
		// edge.
		float mouseX = Mathf.Clamp(Input.mousePosition.x, 0, Screen.width);
		float mouseY = Mathf.Clamp(Input.mousePosition.y, 0, Screen.height);

		Vector3 mousePos = Camera.main.ScreenToWorldPoint (new Vector3(mouseX, mouseY, 0));
		Vector3 offset = mousePos - transform.position;

		// Returns the cursor's world offset from the camera scaled by panFactor; with panFactor 1
		// the aim point sits on the cursor itself.
		return new Vector3 (offset.x*panFactor, offset.y*panFactor, 0);
	}

	public void setShake(float value)
	{
		// Keeps the stronger of the current and new shake, so a weak hit can't shorten a stronger
		// shake already running.
		shake = Mathf.Max (value, shake);
	}
}
