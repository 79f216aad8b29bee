/*
 * Shows on-screen debug text through a static text mesh and flag, so the most recently awakened
 * instance decides both for every caller.
 */
using UnityEngine;

public class DebugLog : MonoBehaviour 
{
	public bool enable = true;
	private static tk2dTextMesh DebugText;
	public static bool IsEnabled;
	
	void Awake()
	{
		DebugText = GetComponent<tk2dTextMesh>();
		renderer.enabled = IsEnabled = this.enable;
	}
	
	public static void Add(string text)
	{
		if(!IsEnabled || !DebugText) return;
		DebugText.text += text;
	}
	
	public static void Clear()
	{
		if(!IsEnabled || !DebugText) return;
		DebugText.text = string.Empty;
	}
}
