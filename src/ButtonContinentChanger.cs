/*
 * Derives a continent id from the GameObject's name by removing every "map_" occurrence in it.
 */
using System;
using UnityEngine;

public class ButtonContinentChanger : WindowComponent
{
    public string continentId =>
        base.gameObject.name.Replace("map_", string.Empty);
}
