/*
 * Continent map window: it shows a low-res sprite at once, then swaps in a high-res image loaded
 * through a texture pool, and places one fishery point for each fishery of the chosen continent.
 * Start opens the continent of the last visited fishery, or europe, and continent buttons call
 * openContinent. The pool is created in Start and unloaded on destroy.
 */
using g = _;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Map : WindowComponent {

	public delegate void ChangedContinent();
	public static event ChangedContinent onChangedContinent;

	private Image hrImage;
	private string current;
	private string lastUrl;
	private TemporaryTexturePool pool;

	void Start () {
		// Default continent, replaced whenever the profile has a nonzero last fishery.
		ContinentDTO continent = g.Model.FisheryModel.GetContinentById ("europe");

		if (g.Model.Profile.lastFisheryId != 0) {
			continent = g.Model.FisheryModel.GetContinentByFishery (g.Model.Profile.lastFisheryId);
		}

		hrImage = GetElementByName<Image> ("panelHiResMap");
		pool = new TemporaryTexturePool (this);

        OpenContinent(continent);
	}

	void OnDestroy() {
		pool.Unload ();
	}

    public void openContinent(ButtonContinentChanger btnContinentChanger) {
        ContinentDTO continent = g.Model.FisheryModel.GetContinentById(btnContinentChanger.continentId);
        OpenContinent(continent);
    }

	private void OpenContinent(ContinentDTO continent) {
        // Frees the previous continent's high-res texture before the next one loads.
        if (lastUrl != null)
        pool.Unload(lastUrl);

		// The id is captured so that a late load for an earlier continent is ignored once current
		// has moved on.
		string id = current = continent.id_str;

		string lowResMapName = "map_" + continent.id_str;
		Sprite lowResMap = g.GetSystem<MapSystem> ().GetMap (lowResMapName);
		float aspectRatio = lowResMap.textureRect.width / lowResMap.textureRect.height;

		GetElementByName<AspectRatioFitter>("panelMap").aspectRatio = aspectRatio;
		GetElementByName<Image>("panelMap").sprite = lowResMap;
		// Fully transparent until the high-res sprite arrives, so the low-res map shows through.
		hrImage.color = new Color (0f, 0f, 0f, 0f);

		string url = lastUrl = GetUrl(continent.id_str);
        
        pool.Load(url, sprite => {
			if (id == current) {
				hrImage.sprite = sprite;
				hrImage.color = Color.white;
			}
		});

		setFisheryPoints(continent);

		string[] continentIds = new [] { "btn_europe", "btn_north-america", "btn_south-america", "btn_asia", "btn_australia", "btn_africa", "btn_antarctica" };
	
        // Clearing every button's material first leaves only the chosen continent highlighted.
        foreach (string continentId in continentIds)
		GetElementByName<Image>(continentId).material = null;

		GetElementByName<Image>("btn_" + continent.id_str).material = g.GetSystem<MapSystem> ().selectedButtonMaterial;
	}

	private void setFisheryPoints(ContinentDTO continent) {
		
		// Listeners are notified before the new points are added.
		if (onChangedContinent != null) {
			onChangedContinent ();
		}

		foreach (FisheryIdDTO fisheryId in continent.fisheries) {
			FisheryDTO fishery = g.Model.FisheryModel.GetFishery(fisheryId.id);

			float height = GetElementByName<RectTransform> ("panelMap").GetHeight();
			// Fishery coordinates are given for a map 2048 high: at a height of 1024 the scale is
			// 0.5, so x 400, y 300 lands 200 right and 150 down from the top-left anchor.
			float scaling = height / 2048f;

			FisheryPoint fisheryPoint = AddWindowAtPoint<FisheryPoint>(GetElementByName("panelMap"), 
				                      new Vector2(0, 1), 
				                      new Vector2(0, 1), 
				                      new Vector2(fishery.x * scaling, -fishery.y * scaling));
			
			fisheryPoint.fillWithData (fishery);
		}
	}

    public T AddWindowAtPoint<T>(GameObject go, Vector2 anchorMin, Vector2 anchorMax, Vector2 anchoredPosition) where T : WindowElement {

        GameObject prefab = g.WindowsManager.GetPrefab<T>();
        GameObject instance = Object.Instantiate(prefab);
        instance.transform.SetParent(go.transform);

        RectTransform rt = instance.transform as RectTransform;

        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        rt.anchoredPosition = anchoredPosition;
        // SetParent keeps the world position, which can change the local scale, so the scale is
        // set back to one.
        instance.transform.localScale = Vector3.one;
        T win = instance.GetComponent<T>();
        win.SetLockits();

        return win;
    }

	private string GetUrl(string name)  {
		return g.BuildParams.AssetUrl() + "/common/maps/" + name + ".png:0";
	}

}
