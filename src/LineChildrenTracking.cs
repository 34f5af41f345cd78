using UnityEngine;

[ExecuteInEditMode]
public class LineChildrenTracking : MonoBehaviour {

	private UILineRenderer lr;

	// Use this for initialization
	void Start () {
	
		// The point count is fixed here. Children must not be added after Start, since Update
		// writes one point per child.
		lr = GetComponent<UILineRenderer> ();
		lr.Points = new Vector2[transform.childCount];

	}
	
	// Update is called once per frame
	void Update () {

		for (int i = 0; i < transform.childCount; i++) {
		
			Transform child = transform.GetChild (i);
			Vector3 p = child.localPosition;

			lr.Points [i] = new Vector2 (p.x, p.y);
			
		}

		lr.SetVerticesDirty ();

	}

}
