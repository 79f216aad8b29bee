using UnityEngine;

/// <summary>
/// Instance finds the scene's one T when first asked, and again after a scene load destroyed it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}
}
