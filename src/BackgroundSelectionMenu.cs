/*
 * Opens a sidebar of background buttons and applies whichever background a button reports. Click
 * handlers for the open button and for every button in the list are attached in OnEnable and
 * removed in OnDisable, so the list must be filled before the component is enabled. The chosen
 * name goes straight to SetSprite on the target sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundSelectionMenu : MonoBehaviour
{
    public List<BackgroundSelectionButton> BackgroundButtonsList;
    public tk2dUIItem OpenMenuButton;
    public UIManager UIManager;
    public GameObject ButtonsContainer;
    public tk2dSprite BackgroundSprite;

    private void OnEnable()
    {
        OpenMenuButton.OnClick += OnOpenMenuButtonClick;
        foreach (BackgroundSelectionButton button in BackgroundButtonsList)
        {
            button.OnBackgroundSelected += OnBackgroundSelected;
        }
    }

    private void OnDisable()
    {
        OpenMenuButton.OnClick -= OnOpenMenuButtonClick;
        foreach (BackgroundSelectionButton button in BackgroundButtonsList)
        {
            button.OnBackgroundSelected -= OnBackgroundSelected;
        }
    }

    private void OnOpenMenuButtonClick()
    {
        // The sidebar is switched on through UIManager before the button container is shown.
        UIManager.ToggleSidebar(true);
        ButtonsContainer.SetActive(true);
    }

    private void OnBackgroundSelected(string bgSpriteName)
    {
        BackgroundSprite.SetSprite(bgSpriteName);
    }
}
