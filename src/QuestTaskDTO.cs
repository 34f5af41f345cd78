using System.Collections.Generic;
using BRARIMEX;
using System;

public class QuestTaskDTO
{
	/// <summary>
	/// Unit a task counts in; it also formats progress such as "3/10 pcs".
	/// </summary>
	public class Unit
	{
		private readonly String Name;
		public readonly Func<int,int,String> GetTextStatus;

		public Unit(String name, System.Func<int, int, string> p)
		{
			Name = name;
			GetTextStatus = p;
		}
		/// <summary>
		/// Matching is exact and case-sensitive, and unknown names throw, so adding a unit means
		/// adding it to All.
		/// </summary>
		internal static Unit FromString(string value)
		{
			foreach (Unit unit in All)
			{
				if (unit.Name == value) return unit;
			}
			throw new ArgumentException("Unknown unit type: " + value);
		}
		
		public static readonly Unit Mass = new Unit("mass", ( have, required ) => {
			return WeightUtil.GetWeightStringWithoutSymbol( have ) + "/" +  WeightUtil.GetWeightStringWithoutSymbol( required ) + " " + WeightUtil.GetWeightSymbol();
		});
		/// <summary>
		/// Count and Points read the localisation system on every call, so they need that system
		/// available at call time.
		/// </summary>
		public static readonly Unit Count = new Unit("count", ( have, required ) => {
			return have + "/" +  required + " " + _.GetSystem<LockitSystem>().GetLockit("pcsUnit" );
		});
		public static readonly Unit Points = new Unit("points", ( have, required ) => {
			return have + "/" +  required + " " + _.GetSystem<LockitSystem>().GetLockit("pkt" );
		});
		
		public static readonly Unit[] All = { Mass, Count, Points };
	}

	/// <summary>
	/// Display type of a task; its private constructor limits the values to the static instances.
	/// </summary>
	public class Type {
		
		public readonly string Name;
		
		private Type(string v)
		{
			this.Name = v;
		}

		internal static Type FromString(string value)
		{
			foreach (Type type in All) {
				if( type.Name == value ) return type;
			}
			throw new ArgumentException("Unknown display type: " + value);
		}
		public static readonly Type Item = new Type("item");
		public static readonly Type Fishery = new Type("fishery");
		public static readonly Type Fish = new Type("fish");
		public static readonly Type Net = new Type("net");
		public static readonly Type EmptyFish = new Type("empty_fish");
		public static readonly Type FishingType = new Type("fishing_type");
		public static readonly Type Mass = new Type("mass");

		public static readonly Type[] All = { Item, Fishery, Fish, Net, EmptyFish, FishingType, Mass };
	}

	public string label;
	public string description;
	public bool progress;
	public int id;
	public List<string> tags;

	public int have;
	public int required;
	public QuestStatus Status = QuestStatus.Active;
	/// <summary>
	/// Defaults to Item when the server sends no displayType, and to Count when it sends no unit.
	/// </summary>
	public Type _Type = Type.Item;
	public Unit _Unit = Unit.Count;
	
	public QuestTaskDTO(){
		tags = new List<string>();
	}

	public string status {
		set { this.Status = QuestStatus.FromString( value );  }
	}
	public string displayType {
		set { this._Type = Type.FromString( value );  }
	}
	public string unit {
		set { this._Unit = Unit.FromString( value ); }
	}

	/// <summary>
	/// Copies a server task in place; the tags are copied one by one, not shared, so later changes
	/// to the source list do not show here.
	/// </summary>
	public void fromServer(QuestTaskDTO task) {
		this.id			= task.id;
		this.label 		= task.label;
		this.description 	= task.description;
		this.Status 	= task.Status;
		this.progress 	= task.progress;
		this.id = task.id;
		this._Type = task._Type;
		this.have = task.have;
		this.required = task.required;
		this._Unit = task._Unit;

		if (tags == null) {
			tags = new List<string>();
		}
		
		tags.Clear();
		
		for (int i = 0; task.tags != null && i < task.tags.Count; ++i) {
			tags.Add(task.tags[i]);
		}
	}
}
