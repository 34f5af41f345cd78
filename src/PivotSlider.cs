/*
 * Each physics step, eases the RectTransform's pivot toward posA or posB, picking the target from
 * the toggled flag of the SlidePanel on the same object.
 */
using UnityEngine;

public class PivotSlider : MonoBehaviour {
	public RectTransform rect;
	public Vector2 posA;
	public Vector2 posB;
	public bool isA;
	public float lerping;
	
	private SlidePanel p;
	
	public void Start()
	{
		p = GetComponent<SlidePanel>();
	}
	
	public void Change()
	{
		// FixedUpdate overwrites isA on every step, so this flip lasts only until the next step.
		isA = !isA;
	}
	
	public void FixedUpdate()
	{
		
		isA = !p.toggled;
		// lerping is the fraction moved per step; 1 snaps at once, and 0 never moves.
		rect.pivot = Vector2.Lerp(rect.pivot, isA?posA : posB, lerping);
	}
}
