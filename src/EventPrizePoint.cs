/*
 * Draws a marker on the event progress bar. Init picks a background sprite from the reward's type
 * string through the nested Context lookup, writes the reward's points into the cloud, and then
 * hides the cloud until EventProgressWindow shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class EventPrizePoint : WindowElement
{
	public EventPrizePoint Init(EventRewardDTO reward)
	{
		GetElementByName<Image>("eventPrizeBackgroundImage").sprite = Context.FromType(reward.type).GetSprite.Invoke();
		CloudText(reward.points + " " + GetLockit("pkt"));
		CloudVisible(false);
		return this;
	}

	public void CloudVisible(bool isVisible)
	{
		GetElementByName("cloudImage").SetActive(isVisible);
	}

	public void CloudText(string str)
	{
		// Setting the text always makes the cloud visible, which is why Init hides it again
		// straight afterwards.
		CloudVisible(true);
		GetText("pointsText").text = str;
	}

	private class Context
	{
		/// <summary>
		/// Each lambda looks up its sprite in GraphicsSystem when it is invoked, not when the
		/// static field is created.
		/// </summary>
		public static readonly Context Gold = new Context("gold", () => @_.GetSystem<GraphicsSystem>().RewardTypes.FirstOrDefault(t => t.Enum == GraphicsSystem.RewardType.Gold).Sprite);
		public static readonly Context Silver = new Context("silver", () => @_.GetSystem<GraphicsSystem>().RewardTypes.FirstOrDefault(t => t.Enum == GraphicsSystem.RewardType.Silver).Sprite);
		public static readonly Context Bronze = new Context("bronze", () => @_.GetSystem<GraphicsSystem>().RewardTypes.FirstOrDefault(t => t.Enum == GraphicsSystem.RewardType.Bronze).Sprite);
		public static readonly Context Simple = new Context("simple", () => @_.GetSystem<GraphicsSystem>().RewardTypes.FirstOrDefault(t => t.Enum == GraphicsSystem.RewardType.Simple).Sprite);

		/// <summary>
		/// This must stay after the four instances, because static initializers run in textual
		/// order; declared earlier, it would be filled with nulls.
		/// </summary>
		private static readonly Context[] All = new Context[] { Gold, Silver, Bronze, Simple };

		private readonly string Type;
		public readonly Func<Sprite> GetSprite;

		public Context(string type, Func<Sprite> getSprite)
		{
			Type = type;
			GetSprite = getSprite;
		}

		/// <summary>
		/// Matches the type string exactly and case-sensitively; any other string, null included,
		/// throws.
		/// </summary>
		public static Context FromType(string type)
		{
			foreach (Context t in All)
			{
				if (t.Type == type)
				{
					return t;
				}
			}
			throw new System.Exception("There is no context with type: (" + type + ")");
		}
	}
}
