// Stand-in for the phone's native sharing plug-in and an Android dialog helper.
// Shared images are written to Folder instead of being posted.
using System;
using System.IO;

public static class NativeSharing
{
	public static event Action<string> OnShareCompleted;
	public static event Action<string> OnShareCancelled;
	public static event Action<string> OnShareFailed;
	public static event Action<bool, bool, bool> OnSocialInstalled;

	static string _apps = Environment.GetEnvironmentVariable("SHARE_APPS") ?? "instagram,facebook,twitter";

	public static string Folder = Environment.GetEnvironmentVariable("SHARE_FOLDER") ?? "share";
	public static bool Instagram = _apps.Contains("instagram"), Facebook = _apps.Contains("facebook"), Twitter = _apps.Contains("twitter");

	public static void HandShake()
	{
		Console.WriteLine("Share: HandShake instagram=" + Instagram + " facebook=" + Facebook + " twitter=" + Twitter);
		if (OnSocialInstalled != null)
			OnSocialInstalled(Instagram, Facebook, Twitter);
	}

	public static void PostToInstagram(string message, byte[] image)
	{
		Share("Instagram", image, message);
	}

	public static void PostToFacebook(string message, byte[] image)
	{
		Share("Facebook", image, message);
	}

	public static void PostToTwitter(string message, byte[] image)
	{
		Share("Twitter", image, message);
	}

	public static void SendEmail(string subject, string body, byte[] image)
	{
		Share("Email", image, subject + " | " + body);
	}

	public static void Print(byte[] image)
	{
		Share("Print", image, null);
	}

	public static void SaveToPhotosAlbum(byte[] image)
	{
		Share("SavePhoto", image, null);
	}

	public static void SharePhotoIntent(byte[] image, string chooserTitle, string subject, string body)
	{
		Share("Share", image, chooserTitle + " | " + subject + " | " + body);
	}

	public static void ShowAlert(string title, string message, string button)
	{
		Console.WriteLine("Dialog: " + title + " | " + message + " | [" + button + "]");
	}

	private static void Share(string platform, byte[] image, string text)
	{
		string path;
		try
		{
			path = Path.Combine(Folder, platform + ".png");
			if (Folder.Length > 0)
				Directory.CreateDirectory(Folder);
			File.WriteAllBytes(path, image);
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
		{
			Console.WriteLine("Share: " + platform + " failed: " + e.Message);
			if (OnShareFailed != null)
				OnShareFailed(platform);
			return;
		}
		Console.WriteLine("Share: " + platform + " -> " + path + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\""));
		if (OnShareCompleted != null)
			OnShareCompleted(platform);
	}
}

public static class AndroidShare
{
	public static void ShowQuitConfirmation(string title, string message, string yes, string no)
	{
		Console.WriteLine("Dialog: " + title + " | " + message + " | [" + yes + "] [" + no + "]");
	}
}
