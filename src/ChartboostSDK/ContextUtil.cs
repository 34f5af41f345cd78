using UnityEngine;
using System.Linq;
using JS;
using R = ObjectFinderFromResources;

/// <summary>
/// Members take implicit values from 0, so declared order is the numeric value. Appending after
/// rankPoints_1v1_elo leaves existing values unchanged.
/// </summary>
public enum ImagesEnum {//ABSOLUTELY DO NOT CHANGE AN ORDER OR INSERT NEW TYPES
	gold,//0
	silver,//1
	gems,//2
	exp,//3
	rankPoints_1v1_week,//4
	rankPoints_1v1_elo//5
}

namespace ChartboostSDK {
	/// <summary>
	/// This enum and CBClickError take implicit values from 0 in declared order. CBLevelType sets 1
	/// to 5 explicitly, so its default value 0 matches no named member.
	/// </summary>
	public enum CBStatusBarBehavior {
		/// <summary>
		/// Lets your app control the status bar
		/// </summary>
		Ignore,
		
		/// <summary>
		/// Respects the navigation buttons in the tablet
		/// </summary>
		RespectButtons,

		/// <summary>
		/// Respects the navigation buttons in the tablet
		/// and shows where the top menu is
		/// </summary>
		Respect,
	}

	/// <summary>
	/// Possible errors for link clicks from in-app marketing impressions (our rendering with an iframe calls
	/// the onClick metod with a URI different from the webview's)
	/// </summary>
	public enum CBClickError {
		/// <summary>
		/// The URI was malformed
		/// </summary>
		UriInvalid,

		/// <summary>
		/// The URI could not be handled by Unity (e.g. Mail or API is not possible in Unity)
		/// </summary>
		UriUnrecognized,

		/// <summary>
		/// The click could not complete because a required age gate was not successfully passed
		/// </summary>
		AgeGateFailure,

		/// <summary>
		/// The click resulted in an error of some kind
		/// </summary>
		Internal,
	}

	/// <summary>
	/// How the current level is set
	/// </summary>
	public enum CBLevelType {
		/// <summary>
		/// If a user is at level 10, but has never been to level 20, they can never reach their highest level,
		/// so there is no point putting it forward. (Use this for communication with the Dashboard.)
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,

		/// <summary>
		/// Current level is numbered 1 ... n in the order they appear (e.g. 1: forest, 2:cave, 3:house in the woods)
		/// </summary>
		CURRENT_AREA = 2,

		/// <summary>
		/// The level of the users current character
		/// </summary>
		CHARACTER_LEVEL = 3,

		/// <summary>
		/// For custom level use; the order is sequential.
		/// </summary>
		OTHER_SEQUENTIAL = 4,

		/// <summary>
		/// For custom level use; the order is not sequential.
		/// </summary>
		OTHER_NONSEQUENTIAL = 5
	}
}
