/*
 * Turns the member type string from club data into one of three fixed ClubMemberType instances.
 * Each instance holds the role's label key and its permission flags. ClubMemberDTO takes the
 * string through a write-only type property and returns the instance through getType.
 */
using System;

public class ClubMemberType
{
	public readonly string nameId;
	public readonly bool canSeeApplicantsPage;
	public readonly bool canRemoveOthers;
	public readonly bool showBadgeWithType;
	public readonly bool canEditClub;

	/// <summary>
	/// Only Leader has every permission; Member and Officer have none of them.
	/// </summary>
	public static readonly ClubMemberType Member = new ClubMemberType("member", "member (default)", false, false, false, false);
	public static readonly ClubMemberType Leader = new ClubMemberType("leader", "str.fls.club.label_leader", true, true, true, true);
	public static readonly ClubMemberType Officer = new ClubMemberType("officer", "str.fls.club.label_officer", false, false, false, false);

	private ClubMemberType(string stringType, string nameId, bool canSeeApplicantsPage, bool canRemoveOthers, bool showBadgeWithType, bool canEditClub)
	{
		this.nameId = nameId;
		this.canSeeApplicantsPage = canSeeApplicantsPage;
		this.canRemoveOthers = canRemoveOthers;
		this.showBadgeWithType = showBadgeWithType;
		this.canEditClub = canEditClub;
	}

	/// <summary>
	/// Any unknown string, null included, falls through to default and throws.
	/// </summary>
	public static ClubMemberType fromString(string type)
	{
		switch(type)
		{
			case "member":
				return Member;
			case "leader":
				return Leader;
			case "officer":
				return Officer;
			default:
				throw new Exception("There is no club member type of type: "+type);
		}
	}
}

public class ClubMemberDTO : PlayerAvatarDTO
{
	public int place;
	public int points;

	public ClubMemberGiftsDTO gifts;
	public ClubMemberQuestsDTO quests;

	private ClubMemberType _type;

	/// <summary>
	/// Setting type with an unknown string throws during assignment. getType returns null until
	/// type has been set.
	/// </summary>
	public string type 
	{
		set 
		{
			_type = ClubMemberType.fromString(value);
		}
	}

	public ClubMemberType getType()
	{
		return _type;
	}
}

public class ClubMemberGiftsDTO
{
	public int sent;
	public int received;
}

public class ClubMemberQuestsDTO
{
	public int completed;
	public int available;
}
