/*
 * Wraps a row's name and value labels as string properties that read and write straight through to
 * the serialized Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class SomeStatRow : WindowElement
{
    [SerializeField] private Text statName;

    public string StatName
    {
        set => statName.text = value;
        get => statName.text;
    }

    [SerializeField] private Text value;

    public string Value
    {
        set => this.value.text = value;
        // A getter has no value parameter, so `value` here is the Text field.
        get => value.text;
    }
}
