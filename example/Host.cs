using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: Unity's part of loading the scenes and feeding touches, played from commands on
/// standard input, one a line (click NAME, drag NAME X Y, swipe DX, key NAME, wait N, show, quit).
/// </summary>
public static class Host
{
	public const int FramesAfter = 60;
	const int MoveFrames = 8;

	public static void Main()
	{
		Start();
		string line;
		while (Command((line = Console.ReadLine()) ?? "quit"))
		{
		}
	}

	public static void Start()
	{
		Engine.Reset();
		Engine.Scenes["MainMenu"] = Scenes.MainMenu;
		Engine.Scenes["Game"] = Scenes.Game;
		Engine.Load("MainMenu");
		Frames(FramesAfter);
	}

	/// <summary>
	/// Runs one command and the frames after it; false once the command was quit.
	/// </summary>
	public static bool Command(string line)
	{
		string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return true;
		}
		Console.WriteLine("> " + string.Join(" ", w));
		switch (w[0])
		{
			case "click":
			case "drag":
				GameObject go = Find(w[1]);
				if (go == null)
				{
					Console.WriteLine("Host: no active object " + w[1]);
					return true;
				}
				Vector2 from = Camera.main.WorldToScreenPoint(go.transform.position);
				Vector2 to = w[0] == "click" ? from : new Vector2(Number(w[2]), Number(w[3]));
				Touch(from, to, w[0] == "click" ? 0 : MoveFrames, go.GetComponentInChildren<tk2dUIItem>());
				break;
			case "swipe":
				Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
				Touch(middle, middle + new Vector2(Number(w[1]), 0), MoveFrames, null);
				break;
			case "key":
				Input.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				break;
			case "wait":
				Frames(int.Parse(w[1]));
				return true;
			case "show":
				Console.WriteLine("Scene " + Application.loadedLevelName + ", volume " + AudioListener.volume);
				foreach (GameObject root in Engine.Roots)
				{
					Show(root.transform, "");
				}
				return true;
			case "quit":
				Engine.Quit();
				return false;
			default:
				Console.WriteLine("Host: unknown command " + w[0]);
				return true;
		}
		Frames(FramesAfter);
		return true;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// A finger goes down at from, presses the item under it, moves to to over some frames, lifts
	/// and releases the item.
	/// </summary>
	static void Touch(Vector2 from, Vector2 to, int moveFrames, tk2dUIItem item)
	{
		Input.SetTouch(TouchPhase.Began, from);
		if (item != null)
		{
			item.Press(new tk2dUITouch(TouchPhase.Began, 0, from, Vector2.zero, Time.deltaTime));
		}
		Engine.Frame();
		for (int i = 1; i <= moveFrames; i++)
		{
			Input.SetTouch(TouchPhase.Moved, from + (to - from) * ((float)i / moveFrames));
			Engine.Frame();
		}
		Input.SetTouch(TouchPhase.Ended, to);
		Engine.Frame();
		if (item != null)
		{
			item.Release();
		}
		Input.ClearTouch();
	}

	/// <summary>
	/// The first active object whose name, or path of names ending in it, is name.
	/// </summary>
	public static GameObject Find(string name)
	{
		foreach (GameObject root in Engine.Roots)
		{
			GameObject found = Find(root.transform, "", name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	static GameObject Find(Transform t, string path, string name)
	{
		if (!t.gameObject.activeSelf)
		{
			return null;
		}
		path += "/" + t.name;
		if (path.EndsWith("/" + name))
		{
			return t.gameObject;
		}
		foreach (Transform child in t)
		{
			GameObject found = Find(child, path, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		string line = indent + t.name + " " + t.position;
		tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
		if (sprite != null && sprite.spriteName != null)
		{
			line += " sprite=" + (sprite.Collection != null ? sprite.Collection.name + "/" : "") + sprite.spriteName + " " + sprite.color;
		}
		tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
		if (text != null && text.text != "")
		{
			line += " text=\"" + text.text + "\" " + text.color;
		}
		Console.WriteLine(line);
		foreach (Transform child in t)
		{
			Show(child, indent + "  ");
		}
	}
}
