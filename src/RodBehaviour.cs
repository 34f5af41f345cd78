/*
 * Animates the fishing rod UI: castRod resets the scene, onCastEnd swaps the cast line for a
 * straight line and starts waiting for fish, and fishBites triggers the bite animation and sets
 * the fight rhythm. Each frame Update moves the float between sea and target by progress and
 * swings it toward a random offset and back. It also redraws the line from the rod tip to the
 * float and spawns splash waves at random, at a rate set by the FishingSystem chapter.
 */
using g = _;
using UnityEngine;
using UnityEngine.UI;

public class RodBehaviour : MonoBehaviour {

	private float sinceRandomOffsetChange = 0;

	public GameObject wavePrefab;
	public RectTransform Waves;
	public GameObject rod;
	public GameObject line;
	public UILineRenderer straightLine;
	public RectTransform target;
	public RectTransform tip;
	public RectTransform lineTip;
	public GameObject FloatObject;
	public float progress = 0f;

	private Vector2 RandomOffset = Vector2.zero;

	private float fishChange = 0;
	private float ThisFishFightFactor;

	internal void fishBites()
	{
		GetComponent<Animator>().SetTrigger("FishBites");
		// Fight period in seconds, from 0.3 up to just under 1.0; Update draws a new random offset
		// once per period.
		ThisFishFightFactor = Random.value * .7f + .3f;
	}

	public void pullFloat()
	{
		target.gameObject.SetActive (true);
	}

	public void pullSeaSpinning()
	{
		target.gameObject.SetActive (true);
	}

	public void castRod()
	{
		reset ();
		line.SetActive (true);
		straightLine.gameObject.SetActive (false);

		target.gameObject.SetActive (false);
	}

	public void reset() 
	{
		if (Waves.childCount > 0) 
			Waves.GetChild (0).transform.localPosition = Vector3.zero;

		progress = 0f;
		line.SetActive (false);
		target.gameObject.SetActive (false);
		Waves.gameObject.SetActive (false);
		straightLine.gameObject.SetActive (false);
		clearWaves ();
		FloatObject.SetActive (false);
	}

	public void setRodTexture(string url, string firstPartUrl = null) 
	{
		// The rod is five nested parts, each the first child of the previous one, and each part's
		// last child holds the image that receives the texture.
		GameObject[] rodParts = new GameObject[5];
		rodParts[0] = rod.transform.GetChild(0).gameObject;
		rodParts[1] = rodParts[0].transform.GetChild(0).gameObject;
		rodParts[2] = rodParts[1].transform.GetChild(0).gameObject;
		rodParts[3] = rodParts[2].transform.GetChild(0).gameObject;
		rodParts[4] = rodParts[3].transform.GetChild(0).gameObject;

		// A separate first-part texture moves the second part and widens the first part's image to
		// the full anchor width.
		rodParts[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(firstPartUrl == null ? -24.4f : -14.5f, 235.3f);
		lastChild(rodParts[0]).GetComponent<RectTransform>().anchorMax = new Vector2(firstPartUrl == null ? 0.438f : 1f, 1f);

		foreach(GameObject go in rodParts)
			g.TextureManager.SetTexture(lastChild(go), url);

		// Set after the loop so it overrides the shared texture on the first part.
		if (firstPartUrl != null)
		g.TextureManager.SetTexture(lastChild(rodParts [0]), firstPartUrl); // set rodParts[0] texture
	}

	private GameObject lastChild(GameObject go) {
		Transform t = go.transform;
		return t.GetChild(t.childCount-1).gameObject;
	}

	void Update () 
	{
		Transform fo = FloatObject.transform;
		Transform floatSlack = FloatObject.transform.parent;
		Transform sea = floatSlack.parent;
		Vector3 floatTargetPosition = Vector3.Lerp (sea.position, target.position, progress);

		sinceRandomOffsetChange += Time.deltaTime;
		float changePeriod = ThisFishFightFactor;
		Fishing.Chapter currentFishingMethod = g.GetSystem<FishingSystem> ().fishingMethod.chapter;

		if (sinceRandomOffsetChange > changePeriod) 
		{
			sinceRandomOffsetChange = 0;
			fishChange = 0f;
			// Offset size grows with progress: at 0 it is 20, giving x within ±40 and y within ±5;
			// at 1 it is 40, giving ±80 and ±10.
			float RandomOffsetLength = 40f * (progress / 2f + .5f);
			RandomOffset = new Vector2 ((Random.value - .5f) * RandomOffsetLength * 4f, (Random.value - .5f) * RandomOffsetLength * .5f); // generate a random offset once every 'changePeriod' seconds
		}

		// fishChange rises through the first half of the period and falls through the second, so
		// the float goes out toward the offset, peaking near half of it, and comes back.
		if (sinceRandomOffsetChange > 0 && sinceRandomOffsetChange <= changePeriod / 2f) 
		{
			fishChange += Time.deltaTime / changePeriod;
		}

		if (sinceRandomOffsetChange > changePeriod / 2f) 
		{
			fishChange -= Time.deltaTime / changePeriod;
		}

        // No swing while waiting for fish or before a chapter is set.
        if (currentFishingMethod == Fishing.Chapter.WaitingForFish || currentFishingMethod == default(Fishing.Chapter))
			fishChange = 0f;

		Debug.DrawLine (floatSlack.position, floatSlack.position + (Vector3)RandomOffset, Color.blue);
		Debug.DrawLine (sea.position, target.position, Color.yellow);
		Debug.DrawLine (sea.position, floatTargetPosition, Color.red);

		fo.localPosition = fishChange * RandomOffset;
		floatSlack.position = floatTargetPosition;

		straightLine.Points [0] = straightLine.transform.InverseTransformPoint (lineTip.transform.position);
		straightLine.Points [1] = straightLine.transform.InverseTransformPoint (fo.position);
		straightLine.SetVerticesDirty ();

		float FrequencyOfSplashes = 0.1f; // default case

		switch (currentFishingMethod) {
		case Fishing.Chapter.WaitingForFish: // waiting between catches
			FrequencyOfSplashes = .5f;
			break;
		case Fishing.Chapter.WaitingForReaction: // waiting for first tug
			FrequencyOfSplashes = 0.25f;
			break;
		case Fishing.Chapter.FightingWithFish:
			FrequencyOfSplashes = g.GetSystem<FishingSystem> ().fishingMethod.isPulling ? 0.1f : 0.25f;
			break;
		}

		// Each frame spawns a wave with chance deltaTime / FrequencyOfSplashes, capped at 1, so
		// larger values mean fewer splashes: at 0.5 and 60 fps the chance is about 3%, roughly two
		// splashes a second.
		if (Waves.gameObject.activeSelf && Random.value * FrequencyOfSplashes < Time.deltaTime) ShowWave(progress);
	}

	private void ShowWave(float progress)
	{
		GameObject go = Object.Instantiate(wavePrefab);
		go.transform.SetParent(Waves, false);
		// Wave scale runs from 0.1 to 0.5 at progress 0 and from 0.6 to 1.0 at progress 1.
		float newSize = progress * .5f + .1f + .4f * Random.value;
		go.transform.localScale = new Vector2(newSize,newSize);
		// The first sibling is drawn first, so each new wave sits behind the older ones.
		go.transform.SetAsFirstSibling();
		(go.transform as RectTransform).position = FloatObject.transform.position;
	}

    internal void ShowWaves(bool show)
    {
         Waves.gameObject.SetActive(show);
     }

	private void clearWaves()
	{
		foreach (Transform child in Waves) {
			Destroy (child.gameObject);
		}
	}

	public void onCastEnd()
	{
		line.SetActive(false);
		straightLine.gameObject.SetActive(true);
		// The float is shown only for float fishing.
		FloatObject.SetActive(g.GetSystem<FishingSystem> ().fishingMethod is FloatFishing);
		g.GetSystem<FishingSystem>().fishingMethod.chapter = Fishing.Chapter.WaitingForFish;
		ShowWave(0);
		g.GetSystem<SoundSystem>().play(g.GetSystem<SoundSystem>().PLUM); 
	}

    public void hideFloat() {
        FloatObject.GetComponent<Animator>().SetTrigger("Start");
    }

}
