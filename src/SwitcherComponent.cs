/*
 * Two-button toggle: setSwitcherState shows onButton when on and offButton when off. SetActions
 * must run before any click, because it sets the state and maps clicks to the callback. For
 * example, clicking onButton switches to off and calls action(false).
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SwitcherComponent : MonoBehaviour
{
	public Button onButton;
	public Button offButton;
	public Action onAction;
	public Action offAction;


	public void onButtonClicked()
    {
        setSwitcherState(false);
        onAction();
    }

    public void offButtonClicked()
    {
        setSwitcherState(true);
        offAction();
    }

    public void setSwitcherState(bool isOn)
    {
        offButton.gameObject.SetActive(!isOn);
        onButton.gameObject.SetActive(isOn);
    }

    public void SetActions(bool currentState, Action<bool> action)
    {
        onAction = () => action(false);
        offAction = () => action(true);
        setSwitcherState(currentState);
    }


}
