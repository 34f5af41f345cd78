/*
 * Slider over three membership types at positions 0 to 2. Its handle label shows the localized
 * name of the current type. valueToType and fromString convert between positions and the backend
 * strings open, private and closed, and fromString throws on any other string. Awake sets the
 * label once and subscribes so it updates on every change.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class ClubWindowMembershipSlider : MonoBehaviour
{
    public static readonly String[] valueToType = {"open", "private", "closed"};

    private readonly String[] values = { "fls.club.enter.open", "fls.club.enter.private", "fls.club.enter.closed"};

    public String getTypeForBackend()
    {
        return valueToType[(int)GetComponent<Slider>().value];
    }

    internal static int fromString(string type)
    {
        switch (type)
        {
            case "open":
                return 0;
            case "private":
                return 1;
            case "closed":
                return 2;
        }
        throw new Exception("There is no type for type: " + type);
    }

    void Awake()
    {
        GetComponent<Slider>().handleRect.GetComponentInChildren<Text>().text =
            @_.GetSystem<LockitSystem>().GetLockit(values[(int)GetComponent<Slider>().value]);
        GetComponent<Slider>().onValueChanged.AddListener((float value) =>
        {
            GetComponent<Slider>().handleRect.GetComponentInChildren<Text>().text =
                @_.GetSystem<LockitSystem>().GetLockit(values[(int)value]);
        });
    }
}
