/*
 * Turns a sequence of DTOs into slot objects under contentPanel, each cloned from one cached
 * prefab and given its data through IScroll<T>. After filling, the ScrollRect is moved to a stored
 * normalized position. Created slots are tracked so that ClearElements can destroy them.
 * Populating does not clear earlier slots, so a rebuild needs ClearElements first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Assertions;
using System;

public class ScrollBehaviour : MonoBehaviour
{
	/// <summary>
	/// Cached the first time FillElement runs. Later calls with a different ItemWnd still reuse
	/// this first prefab.
	/// </summary>
	private WindowElement Element;    // scroll slot

	public Transform contentPanel;

	private List<GameObject> OldElements = new List<GameObject>();

	[SerializeField]
	private Vector2 scrollPosition = new Vector2(0,1);

	///-----------------------------------------/

	public void PopulateScroll<ItemWnd, T> (IEnumerable<T> dtos, object[] args = null)
	{
		FillElement<ItemWnd>();
		_populateScroll<ItemWnd, T>(dtos, args);
	}

	void FillElement<ItemWnd>()
	{
		if (Element == null)
		{
			Element = _.WindowsManager.GetPrefab<ItemWnd>().GetComponent<WindowElement>();
			if (Element == null)
				throw new Exception("You should add WindowElement component to prefab " + typeof(ItemWnd).Name);
		}
	}

	protected virtual void _populateScroll<ItemWnd, ItemType>(IEnumerable<ItemType> dtos, object[] args = null)
	{
		foreach (var dto in dtos)
		{
			AddSingleSlot<ItemWnd, ItemType>(dto, args);
		}
		// update scroll pos
		var scroll = gameObject.GetComponentInChildren<ScrollRect>();
		if (scroll != null)
		{
			scroll.verticalNormalizedPosition = scrollPosition.y;
			scroll.horizontalNormalizedPosition = scrollPosition.x;
		}
	}

	internal void ClearElements()
	{
		foreach (var item in OldElements)
		{
			Destroy(item);
		}
		OldElements.Clear();
	}

	public void AddSingleSlot<ItemWnd, T>(T dto, object[] args = null)
	{
		FillElement<ItemWnd>();
		// The prefab's slot type must implement IScroll<T> for this T. Otherwise the cast yields
		// null and the Init call throws.
		var newSlot = Instantiate(Element).GetComponent<WindowElement>();
		newSlot.transform.SetParent(contentPanel);
		// The scale is reset to one after reparenting, so the slot keeps its prefab size inside
		// the content panel.
		newSlot.transform.localScale = Vector3.one;
		(newSlot as IScroll<T>).Init(dto, args);
		OldElements.Add(newSlot.gameObject);
	}
}
