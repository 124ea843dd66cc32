/*
 * Pans a camera along z between two map bases: init measures the span and sizes the scroll content
 * to match, and onValueChange turns a scroll value from 0 to 1 into a camera z position.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIBattleScroll : MonoBehaviour {
	public Transform cameraT;
	public Transform leftPoint;
	public Transform rightPoint;
	public RectTransform contentTransform;
	private float point1;
	private float dist;
	private float offset = 15f;

	// Use this for initialization
	public void init() {
		leftPoint = GameObject.Find("map").transform.FindChild("base1");
		rightPoint = GameObject.Find("map").transform.FindChild("base2");
		// With bases at z -100 and 100, dist is 170 and point1 is -85, so values 0 and 1 place the
		// camera at -85 and 85.
		dist = Mathf.Abs(leftPoint.position.z) + Mathf.Abs(rightPoint.position.z) - offset * 2;
		point1 = leftPoint.position.z + offset;
		Vector2 sizeD = contentTransform.sizeDelta;
		sizeD.x = dist * 15f * Camera.main.aspect;
		contentTransform.sizeDelta = sizeD;
		onValueChange(0f);
	}

	public void onValueChange(float val) {
		Vector3 camP = cameraT.position;
		camP.z = point1 + dist * val;
		cameraT.position = camP;
	}
}
