/*
 * Task data with progress counts, unit and display-type constants, and tags. fromServer copies
 * each field from another TaskDTO into this one. It replaces the tag list contents with a copy of
 * the source tags, so this instance keeps its own list.
 */
using System.Collections.Generic;

public class TaskDTO {
	public const string UNIT_MASS = "mass";
	public const string UNIT_COUNT = "count";
	public const string DISPLAY_TYPE_ITEM = "item";
	public const string DISPLAY_TYPE_FISHERY = "fishery";
	public const string DISPLAY_TYPE_FISH = "fish";
	public const string DISPLAY_TYPE_NET = "net";
	public const string DISPLAY_TYPE_EMPTY_FISH = "empty_fish";
	public const string DISPLAY_TYPE_MASS = "mass";

	public string label;
	public string description;
	public string status;
	public bool progress;
	public int id;

	// icon to be displayed
	public string displayType;
	// Calculated progress value
	public int have;
	// The amount needed to complete this
	public int required;
	// The unit the progress value is stored in
	public string unit;

	public List<string> tags = new List<string>();

	public TaskDTO() {
		tags = new List<string>();
	}

	public void fromServer(TaskDTO task) {

		id = task.id;
		label = task.label;
		description = task.description;
		status = task.status;
		progress = task.progress;
		id = task.id;

		displayType = task.displayType;
		have = task.have;
		required = task.required;
		unit = task.unit;
		if (tags == null) {
			tags = new List<string> ();
		}
		tags.Clear();
		// A null source tag list leaves tags empty.
		for(int i = 0; task.tags != null && i < task.tags.Count; i++) {
			tags.Add(task.tags[i]);
		}
	}

	/// <summary>
	/// Returns the progress flag unchanged.
	/// </summary>
	public bool progressed
	{
		get
		{
			return progress;
		}
	}
}
