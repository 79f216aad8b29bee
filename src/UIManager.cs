/*
 * Holds the game scene's sidebar and loading screen toggles; the home button, subscribed only
 * while enabled, shows the loading screen and loads MainMenu.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public GameObject Sidebar;
	public GameObject LoadingScreen;
	public tk2dUIItem HomeButton;

	private void OnEnable()
	{
		HomeButton.OnClick += OnHomeButtonClick;
	}

	private void OnDisable()
	{
		HomeButton.OnClick -= OnHomeButtonClick;
	}

	public void ToggleSidebar(bool b)
	{
		Sidebar.SetActive(b);
	}

	public void ToggleLoadingScreen(bool b)
	{
		LoadingScreen.SetActive(b);
	}

	private void OnHomeButtonClick()
	{
		LoadingScreen.SetActive(true);
		Application.LoadLevel("MainMenu");
	}
}
