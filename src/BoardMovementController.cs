using UnityEngine;

/// <summary>
/// Slides the board side to side by halfWidth around where it starts while canMove is set.
/// </summary>
public class BoardMovementController : MonoBehaviour {

	public bool canMove;
	public float speed = 1;
	public float halfWidth = 1;
	float centre;
	int side = 1;

	void Awake () {
		centre = transform.position.x;
	}

	void Update () {
		if (canMove) {
			Vector3 pos = transform.position;
			pos.x = Mathf.MoveTowards (pos.x, centre + halfWidth * side, speed * Time.deltaTime);
			if (pos.x == centre + halfWidth * side) {
				side = -side;
			}
			transform.position = pos;
		}
	}
}
