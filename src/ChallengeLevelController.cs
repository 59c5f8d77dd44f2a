using UnityEngine;

/// <summary>
/// Per-level data of a challenge round: wind range, intro camera position and the board's depth range.
/// </summary>
public class ChallengeLevelController : MonoBehaviour {

	public float minWind;
	public float maxWind;
	public Vector3 startCamPos;
	public BoardMovementController board;
	public float nearestDepth;
	public float farthestDepth;

	public void repositionDepth () {
		Vector3 pos = board.transform.position;
		pos.z = Random.Range (nearestDepth, farthestDepth);
		board.transform.position = pos;
	}
}
