/*
 * Runs the base asset-load operation each update and, once its request is done, stores the loaded
 * asset as the manager's AssetBundleManifestObject.
 */
using UnityEngine;

namespace AssetBundles
{
	// Load asset from the given bundle.
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
			: base(bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();
            
			if (m_Request!=null && m_Request.isDone)
			{
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				// Returning false stops further updates; true keeps the operation running.
				return false;
			}
				
			return true;
		}
	}
}
