/*
 * Relays a click on the tk2d UI item on or under this object as an event that carries the
 * configured background sprite name. The click handler is attached only while the component is
 * enabled.
 */
using System;
using UnityEngine;

public class BackgroundSelectionButton : MonoBehaviour
{
    public string BackgroundSpriteName;
    public event Action<string> OnBackgroundSelected;

    private tk2dUIItem _uiItem;

    private void Awake()
    {
        _uiItem = GetComponentInChildren<tk2dUIItem>();
    }

    private void OnEnable()
    {
        _uiItem.OnClick += OnButtonClick;
    }

    private void OnDisable()
    {
        _uiItem.OnClick -= OnButtonClick;
    }

    private void OnButtonClick()
    {
        // Raising the event with no subscribers would throw, hence the null check.
        if (OnBackgroundSelected != null)
        {
            OnBackgroundSelected(BackgroundSpriteName);
        }
    }
}
