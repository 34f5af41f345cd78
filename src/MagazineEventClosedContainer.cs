/*
 * Builds the collapsed summary for the single-item day variants. It puts one icon, chosen by
 * variant, into the icon container and one DisplayableProperty for each title/updater pair into
 * the properties container. Any other variant destroys the object and throws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MagazineEventClosedContainer : MonoBehaviour
{
    [SerializeField]
    GameObject magazineIcon;
    [SerializeField]
    GameObject albumIcon;
    [SerializeField]
    GameObject propertyPrefab;

    [SerializeField]
    RectTransform iconContainer;
    [SerializeField]
    RectTransform propertiesContainer;

    GameObject magazineIconObject;

    public void Init(MagazineEventVariant variant, string[] titles, Action<Text>[] updaters)
    {
        switch (variant)
        {
            case MagazineEventVariant.AnyMagazines:
            case MagazineEventVariant.AnyTokensGather:
                magazineIconObject = Instantiate(magazineIcon, iconContainer);
                break;
            case MagazineEventVariant.AnyTrainings:
            case MagazineEventVariant.AnyTokensSpend:
                Instantiate(albumIcon, iconContainer);
                break;
            default:
                Destroy(gameObject);
                throw new Exception("No possible variant: " + Enum.GetName(typeof(MagazineEventVariant), variant));
        }
        // AnyTokensGather is one of the variants that created a magazine icon above, so
        // magazineIconObject is set here and is switched to its token form.
        if (variant == MagazineEventVariant.AnyTokensGather)
        {
            magazineIconObject.GetComponent<MagazineIconDisplayer>().SetIconWithTokens(true);
        }

        // Pairs are matched by index and extra entries on the longer array are ignored, e.g. 2
        // titles and 3 updaters give 2 properties.
        var lowest = Mathf.Min(titles.Length, updaters.Length);
        for (int i = 0; i < lowest; i++)
        {
            Instantiate(propertyPrefab, propertiesContainer).GetComponent<DisplayableProperty>().Init(titles[i], updaters[i]);
        }
    }
}
