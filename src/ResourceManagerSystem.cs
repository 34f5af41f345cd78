/*
 * Frees memory at fixed points. Unused assets are unloaded when initial data arrives, and
 * TextureManager.CleanUp runs on every window close and in OnLowMemory. Restart puts the default
 * sprites back into the login and tutorial window prefabs.
 */
using UnityEngine;
using UnityEngine.UI;


public class ResourceManagerSystem : AGameSystem
{
    public Sprite LoginBg;
    public Sprite Footsteps;
    public Sprite goldpackSplash;

    void Start()
    {
        PreloaderSystem.OnGotInitialData += onGameInit;
        _.WindowsManager.OnWindowClose += this.OnWindowClose;
    }

    void OnLowMemory()
    {
        _.TextureManager.CleanUp();
    }

    void OnWindowClose(WindowComponent wnd)
    {
        _.TextureManager.CleanUp();
    }


    Image GetImage<T>(string elementName) where T : WindowComponent
    {
        // Works on the registered prefab's component rather than on an open window, so sprite
        // changes affect windows created from it afterwards.
        var prefab = _.WindowsManager.GetPrefab<T>().GetComponent<T>();

        return prefab.GetElementByName<Image>(elementName);
    }

    Sprite getSprite<T>(string elementName) where T : WindowComponent
    {
        return GetImage<T>(elementName).sprite;
    }

    public override void Restart()
    {
        GetImage<LoginPortal>("bgNode").sprite = LoginBg;
        GetImage<TutorialWindow>("footsteps").sprite = Footsteps;
    }

    void onGameInit()
    {
        Resources.UnloadUnusedAssets();
    }
}
