/*
 * Builds a window's body by letting each Element description add its own widget under Content, in
 * list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseBasicWindow : WindowComponent {

    public GameObject Content;

    public void Init(List<Element> elements) {
        foreach (Element e in elements) {
            e.AddTo(this);
        }
    }

}
