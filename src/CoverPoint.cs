/*
 * Holds a cover point's priority and main, left and right Cover slots; on Awake the main slot
 * takes this transform and a prorityIndex/10 second wait starts.
 */
using UnityEngine;
using System.Collections;

public class CoverPoint : MonoBehaviour {
	public float prorityIndex;
	[Header("Cover")]
	public Cover mainCover;
	public Cover leftCover;
	public Cover rightCover;

	[Header("Slide")]
	public bool isSlideOffset = true;

	IEnumerator Add ()
	{
		yield return new WaitForSeconds (prorityIndex / 10);

		StopCoroutine ("Add");
	}

	[System.Serializable]
	public class Cover
	{
		public Transform myTransform;
		public bool isAvailable = true;
		public bool isJump = true;
	}

	void Awake ()
	{
		mainCover.myTransform = transform;
		StartCoroutine (Add ());
	}
}
