/*
 * Looks up map sprites by name in a serialized list of name–sprite pairs.
 */
using System;
using System.Linq;
using UnityEngine;

public class MapSystem : AGameSystem
{
    public NamedSprite[] maps;
    public Material selectedButtonMaterial;

    public Sprite GetMap(string name)
    {
        // FirstOrDefault on a struct gives a default pair when nothing matches, so an unknown name
        // returns a null sprite instead of throwing.
        Sprite sprite = this.maps.FirstOrDefault<NamedSprite>(t => t.name == name).sprite;
        return sprite;
    }

    [Serializable]
    public struct NamedSprite
    {
        public string name;
        public Sprite sprite;
    }
}
