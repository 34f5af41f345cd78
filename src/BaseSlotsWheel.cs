/*
 * Holds the SlotsWheel that Element.SlotsWheel populates with slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseSlotsWheel : BaseElement {

    public SlotsWheel SlotsWheel;
}
