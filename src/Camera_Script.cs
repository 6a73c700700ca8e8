/*
 * Glides the camera across the ground plane from startPosition to endPosition with smoothstep
 * easing, keeping its height fixed.
 */
using UnityEngine;

public class Camera_Script : MonoBehaviour {

	public Transform startPosition;
	public Transform endPosition;

	float progress;
	float speed = 0.01f;

	void Start(){
		transform.position = new Vector3 (startPosition.position.x, transform.position.y, startPosition.position.z);
	}


	void Update () {
		// Progress climbs 0.01 per frame, so the glide lasts about a hundred frames and then
		// stops.
		if (endPosition && progress <= 1) {
			transform.position = new Vector3 (Mathf.SmoothStep (startPosition.position.x, endPosition.position.x, progress),
										transform.position.y,
										Mathf.SmoothStep (startPosition.position.z, endPosition.position.z, progress));
			progress += speed;
		}
	}
}
