/// <summary>
/// Keys of the outside services and the store's product ids. Every doll's and item's IAP id must be
/// listed, or the store never hands its product back.
/// </summary>
public class Config
{
	public static string FLURRY_API_KEY = "FLURRY_API_KEY";
	public static string FUSEBOXX_API_KEY = "FUSEBOXX_API_KEY";
	public static string ANDROID_PUBLIC_KEY = "ANDROID_PUBLIC_KEY";

	public static string GAME_NAME = "Fashion Studio";

	public static string[] iosProductIds = { "moviestars_all_sets", "moviestars_bella", "moviestars_cleo", "moviestars_ava_hat" };
	public static string[] androidSkus = { "moviestars_all_sets", "moviestars_bella", "moviestars_cleo", "moviestars_ava_hat" };
}
