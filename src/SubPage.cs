/*
 * Tab record: page type and title, plus its sub-window, null until built.
 */
using System;
using UnityEngine;

public class SubPage
{
    public readonly Type type;
    public readonly string title;
    public GameObject subWindow;

    public SubPage(Type type, string title) {
        this.type = type;
        this.title = title;
    }
}
