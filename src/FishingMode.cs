/*
 * Fixed set of fishing modes, each identified by a string, with lookup by that string and a table
 * of main category codes per mode.
 */
using System;
using System.Collections.Generic;

	public class FishingMode
	{
		public static readonly FishingMode NORMAL = new FishingMode ("normal");
		public static readonly FishingMode SPINNING = new FishingMode ("spinning");
		public static readonly FishingMode SEA = new FishingMode ("sea");
		public static readonly FishingMode HALLOWEEN = new FishingMode ("halloween");
        public static readonly FishingMode ANCIENT = new FishingMode("ancient");

        /// <summary>
        /// Static initializers run in textual order, so the modes above already exist when this
        /// list is built.
        /// </summary>
        public static readonly List<FishingMode> MODES_BY_PRIORITY = new List<FishingMode>()
		{
            NORMAL, SPINNING, SEA, HALLOWEEN, ANCIENT
		};

		public readonly string mode;

		private FishingMode (string mode)
		{
			this.mode = mode;
		}

		/// <summary>
		/// Uses an ordinal, case-sensitive match and returns null for an unknown or null string.
		/// </summary>
		public static FishingMode getByString (string fishingMode)
		{
			foreach (FishingMode curFishingMode in MODES_BY_PRIORITY)
			{
				if (curFishingMode.mode.Equals (fishingMode))
				{
					return curFishingMode;
				}
			}
			return null;
		}

		/// <summary>
		/// HALLOWEEN has no entry, so indexing with it throws; SPINNING and ANCIENT share one code.
		/// </summary>
		public static Dictionary<FishingMode,string> mainCategories = 
		new Dictionary<FishingMode, string>
		{
            {NORMAL, "mc1"},
			{SPINNING, "mc2"},
			{ANCIENT, "mc2"},
			{SEA, "mc3"}
		};
	}
