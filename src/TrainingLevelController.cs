/*
 * Per-level data that TrainingGameController reads: star score targets, arrow count, camera start
 * point and per-arrow wind.
 */
using UnityEngine;

public class TrainingLevelController : MonoBehaviour {

	public float timeToComplete;
	public int targte1;
	public int target2;
	public int target3;
	public int numberOfArrows;
	public Vector3 startCamPos;
	public float[] windInfo;
	public BoardMovementController board;
	public bool isMoving;

}
