/*
 * Drives an animated mask shader on the FisheryMask image from server animation settings. It loads
 * the mask texture per request and shows the image only when a mask has arrived and animations are
 * enabled in settings. The property setters write straight to the material taken in Awake, so they
 * need Awake to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class FisheryContainer : MonoBehaviour
{
	public float _Speed = 1f;
	public float Speed
	{
		get { return _Speed; }
		set {
			_Speed = value;
			ConnectedMaterial.SetFloat("_Speed", _Speed);
		}
	}
	
	public float _Size = 1f;
	public float Size
	{
		get { return _Size; }
		set {
			_Size = value;
			// The shader gets the inverse, so a size of 2 gives _Scale 0.5.
			ConnectedMaterial.SetFloat("_Scale", 1f / _Size);
		}
	}
	
	public float _Height = 1f;
	public float Height
	{
		get { return _Height; }
		set {
			_Height = value;
			// A height of 5 becomes 0.5 in the shader.
			ConnectedMaterial.SetFloat("_Height", _Height/10f);
		}
	}
	
	public Texture2D Mask
	{
		set {
			ConnectedMaterial.SetTexture("_Mask",value);
		}
	}

	private Material ConnectedMaterial;
	private Texture2D MaskTexture;
	private bool IsAskingForTexture;

	void Awake ()
	{
		ConnectedMaterial = gameObject.GetElementByName<Image>("FisheryMask").material;
	}

	internal void RefreshShader(FisheryDTO.FisheryAnimationDTO mobile)
	{
		if(mobile != null)
		{
			Speed = mobile.speed;
			Size = mobile.size;
			Height = mobile.height;
			// While a load is pending, a new call only updates the floats and keeps the earlier
			// mask_url request.
			if(!IsAskingForTexture)
			{
				IsAskingForTexture = true;
				MaskTexture = null;
				_.TextureManager.GetBundle(mobile.mask_url).then(texture2D =>{
					IsAskingForTexture = false;
					MaskTexture = texture2D;
					UpdateAnimations();
				});
			}
		}
		UpdateAnimations();
	}

	void UpdateAnimations()
	{
		if(MaskTexture != null)
		{
			Mask = MaskTexture;
		}
		
		var animationsEnabled = MaskTexture != null && _.GetSystem<SettingsSystem>().AnimationEnabled;
		gameObject.GetElementByName("FisheryMask").SetActive(animationsEnabled);
	}
}
