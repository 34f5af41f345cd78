/*
 * Renders one captured log message as a list row, colouring its type marker by Unity LogType and
 * showing its text and time; tapping the row opens the full message in a MessageSmallElements
 * window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class DebugItem : WindowElement
{
	/// <summary>
	/// Kept from init so that onClick can open the same message later.
	/// </summary>
	private DebugMessage msg;

	/// <summary>
	/// TRACE	#808080 128.128.128
	/// INFO	#FFFFFF	255.255.255
	/// WARNING	#FFCA58	255.202.88
	/// ERROR	#D01E00	208.30.0
	/// UNHANDLED EXCEPTION	#7E1503	126.21.3
	/// </summary>
	private readonly Dictionary<LogType, Color> colors = new Dictionary<LogType, Color> {
		{LogType.Log, new Color32(255, 255, 255, 255)},
		{LogType.Warning, new Color32(255, 202, 88, 255)},
		{LogType.Error, new Color32(208, 30, 0, 255)},
		{LogType.Exception, new Color32(126, 21, 3, 255)},
		{LogType.Assert, new Color32(128, 128, 128, 255)}
	};

	public void init(DebugMessage msg)
	{
		this.msg = msg;

		// All five LogType values have an entry, so the lookup finds a colour for every Unity log
		// type.
		GetElementByName<Image>("type").color = colors[msg.type];
		// Plain Log rows get the grayscale material on top of their white colour; every other type
		// has its material cleared to null.
		GetElementByName<Image>("type").material = msg.type == LogType.Log ? @_.GetSystem<GraphicsSystem>().Grayscale : null;

		GetText("condition").text = msg.message;
		// The format puts the date and the time on separate lines.
		GetText("date").text = msg.time.ToString("dd.MM.yyyy\nHH:mm:ss");
	}

	public void onClick()
	{
		@_.WindowsManager.OpenWindow<MessageSmallElements>().init(new SmallElementsDebugLogContext(msg));
	}
}
