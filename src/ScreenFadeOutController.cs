/*
 * Each time the object is enabled, fades its Image from opaque black to clear over about one
 * second, then deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenFadeOutController : MonoBehaviour {

	Image img;
	Color col;

	// Use this for initialization
	void OnEnable () {
		img = GetComponent<Image> ();
		img.color = Color.black;
		col = img.color;
		StartCoroutine (fadeOut ());

	}

	IEnumerator fadeOut(){

		while (col.a > 0) {
			col.a = Mathf.MoveTowards (col.a, 0, 1f * Time.deltaTime);
			img.color = col;
			yield return null;
		}

		gameObject.SetActive (false);
	}
}
