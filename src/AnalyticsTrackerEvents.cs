/// <summary>
/// Holds the event identifier strings passed to AnalyticsTracker.LogEvent and EndTimedEvent, and
/// each value equals its field name. These are mutable static fields, not constants, so any code
/// can reassign them and they cannot serve as switch case labels. A timed event is ended by passing
/// the same string that started it.
/// </summary>
public class AnalyticsTrackerEvents
{
	public static string ENTERED_MAIN_MENU = "ENTERED_MAIN_MENU";
	public static string ENTERED_DOLL = "ENTERED_DOLL";
	public static string CLICKED_SETTINGS = "CLICKED_SETTINGS";
	public static string CLICKED_SOUND = "CLICKED_SOUND";
	public static string CLICKED_RESTORE_PURCHASES = "CLICKED_RESTORE_PURCHASES";
	public static string CLICKED_FULL_UNLOCK = "CLICKED_FULL_UNLOCK";
	public static string CLICKED_MORE_GAMES = "CLICKED_MORE_GAMES";
	public static string CANCELLED_PURCHASE_DIALOG = "CANCELLED_PURCHASE_DIALOG";
	public static string INITIATED_PURCHASE_ITEM = "INITIATED_PURCHASE_ITEM";
	public static string INITIATED_PURCHASE_ALL = "INITIATED_PURCHASE_ALL";
	public static string COMPLETED_PURCHASE_ITEM = "COMPLETED_PURCHASE_ITEM";
	public static string COMPLETED_PURCHASE_ALL = "COMPLETED_PURCHASE_ALL";
	public static string CLICKED_LOCKED_ITEM = "CLICKED_LOCKED_ITEM";
	public static string CLICKED_SHARE_OPTIONS = "CLICKED_SHARE_OPTIONS";
	public static string INITIATED_SHARE = "INITIATED_SHARE";
	public static string COMPLETED_SHARE = "COMPLETED_SHARE";
}
