/*
 * Shows a title and a content text, where the content is either set once from a string or
 * rewritten by a stored updater delegate. The updater runs as soon as it is set and then on every
 * onEachSecond event, which is subscribed in Awake and removed in OnDestroy. A missing title Text
 * is skipped.
 */
using JS;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DisplayableProperty : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text content;
    public Image icon;
    private Action<Text> updater;

    private void Awake()
    {
        _.Timer.onEachSecond += OnEachSecond;
    }

    private void OnDestroy()
    {
        _.Timer.onEachSecond -= OnEachSecond;
    }

    private void OnEachSecond()
    {
        if (updater != null)
        {
            updater(content);
        }
    }

    public void Init(string title, string value)
    {
        if(this.title != null)
            this.title.text = title;
        content.text = value;
    }

    public void Init(string title, Action<Text> updater)
    {
        if (this.title != null)
            this.title.text = title;
        Init(updater);
    }

    public void Init(Action<Text> updater)
    {
        this.updater = updater;
        OnEachSecond();
    }
}
