/*
 * Turns the status strings of talent path data into TalentPathStatus values.
 */
namespace TalentStringExtensions
{
	public static class StringExtension
	{
		public static TalentPathStatus ToTalentPathStatus(this string str)
		{
			// Matching is exact and case-sensitive, so null or any other text, such as
			// "Completed", reaches the default and throws.
			switch(str)
			{
			case "completed":
				return TalentPathStatus.Completed;
			case "available":
				return TalentPathStatus.Available;
			case "selected":
				return TalentPathStatus.Selected;
			case "disabled":
				return TalentPathStatus.Disabled;
			default:
				throw new System.Exception("There is no case in talent path status for string " + str);
			}
		}
	}
}
