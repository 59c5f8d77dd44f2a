using UnityEngine;

/// <summary>
/// Keeps the shadow under the board horizontally while holding its starting local height and depth
/// 0.
/// </summary>
public class ShadowMovementController : MonoBehaviour {

	float yPos;
	public Transform board;

	// Use this for initialization
	void OnEnable () {
		// Height is captured on enable, so moving the shadow vertically afterwards has no lasting
		// effect.
		yPos = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		transform.localPosition = new Vector3 (board.position.x, yPos, 0);
	}
}
