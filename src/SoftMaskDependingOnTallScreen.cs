/*
 * Applies one of two mask-sprite and layout presets, chosen by whether the window manager reports
 * a tall screen, then removes the component. The choice is made once, when the object wakes.
 */
using SoftMasking;
using UnityEngine;

public class SoftMaskDependingOnTallScreen : MonoBehaviour
{
    public Sprite normalMask;

    public Sprite tallScreenMask;

    public RectTransformData normalData;

    public RectTransformData tallScreenData;
    
    private void Awake()
    {
        Run();
    }

    public void Run()
    {
        // The sprite is swapped only if a SoftMask is present. The layout preset is applied either
        // way.
        if (GetComponent<SoftMask>() != null)
        {
            GetComponent<SoftMask>().sprite = _.WindowsManager.IsTallScreen ? tallScreenMask : normalMask;
        }

        (_.WindowsManager.IsTallScreen ? tallScreenData : normalData).LoadData(transform as RectTransform);
        
        // Destroying only this component makes Run one-shot. A later call from elsewhere would
        // need the component to still exist.
        Destroy(this);
    }

    /// <summary>
    /// Reset seeds both presets from the current rect and turns on all their flags, so each starts
    /// as a copy of the editor layout.
    /// </summary>
    private void Reset()
    {
        normalData = new RectTransformData(transform as RectTransform);
        tallScreenData = new RectTransformData(transform as RectTransform);

        normalData.vertical = normalData.horizontal = tallScreenData.vertical = tallScreenData.horizontal = normalData.useSize = tallScreenData.useSize = true;
    }
}
