using UnityEngine;

public class StartCamAnimationController : MonoBehaviour {

	public Vector3 targetPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves a fixed 1.5×deltaTime fraction of the remaining distance each frame: fast at
		// first, easing out and never quite reaching targetPos.
		transform.position = Vector3.Lerp (transform.position, targetPos, 1.5f * Time.deltaTime);
	}
}
