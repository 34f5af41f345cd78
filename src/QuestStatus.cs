using System;
using UnityEngine;
using BRARIMEX;


/// <summary>
/// Fixed set of quest statuses compared by reference; each one supplies its task-slot background
/// sprite.
/// </summary>
public class QuestStatus
{
	private readonly string Name;
	public readonly Func<Sprite> GetBgSprite;

	public QuestStatus(String name, Func<Sprite> getBgColor)
	{
		Name = name;
		GetBgSprite = getBgColor;
	}
	/// <summary>
	/// Unknown strings throw, and All must list every status.
	/// </summary>
	internal static QuestStatus FromString(string value)
	{
		foreach (QuestStatus status in All) {
			if (status.Name == value) return status;
		}
		throw new ArgumentException("Unknown quest task status: " + value);
	}

	public static readonly QuestStatus Active = new QuestStatus("active", ()=>null);
	/// <summary>
	/// The sprite is looked up lazily, so the system only has to exist when the sprite is needed.
	/// </summary>
	public static readonly QuestStatus Failure = new QuestStatus("failure", () => _.GetSystem<QuestsSystem>().QuestTaskSlotBgFailed);
	public static readonly QuestStatus Idle = new QuestStatus("idle", ()=>null);
	public static readonly QuestStatus Success = new QuestStatus("success", () => _.GetSystem<QuestsSystem>().QuestTaskSlotBgCompleted);
	public static readonly QuestStatus Skipped = new QuestStatus("skipped", ()=>null);

	public static readonly QuestStatus[] All = { Active, Idle, Success, Failure, Skipped };
}
