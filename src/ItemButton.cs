/*
 * Turns presses on an item button into OnItemButtonPicked or OnItemButtonClicked, judged by how
 * far and how long the touch moves. OnDown starts the TestForPick coroutine, which runs each frame
 * until a pick or a release clears _dragging. OnClick checks horizontal drift on its own. The lock
 * overlay is cleared when a purchase completes and the button's own IAP_ID is unlocked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemButton : MonoBehaviour
{
	public tk2dSprite Sprite;
	public GameObject LockGO;
	
	[HideInInspector]
	public ItemAsset ItemAsset;
	
	public event Action<ItemButton> OnItemButtonPicked;
	public event Action<ItemButton> OnItemButtonClicked;
	
	private tk2dUIItem _uiItem;
	private bool _dragging;
	private Vector3 _grabPos;
	
	// Double tap sensitivity test
	private Vector3 _currentPos;
	private Vector3 _lastPos;
	private float _dragDistance;
	private float _pressingDuration;

	public float GrabDistance = 20;
	public float ClickDistance = 10;

#region UNITY METHODS

	private void Awake()
	{
		_uiItem = GetComponentInChildren<tk2dUIItem>();
	}

	/// <summary>
	/// The static IAPManager subscription is paired with OnDisable, so inactive buttons are not
	/// called.
	/// </summary>
	private void OnEnable()
	{
		_uiItem.OnDown += OnDown;
		_uiItem.OnRelease += OnRelease;
		_uiItem.OnClick += OnClick;
		
		IAPManager.OnBuyProductCompleted += OnBuyProductCompleted;
	}

	private void OnDisable()
	{
		_uiItem.OnDown -= OnDown;
		_uiItem.OnRelease -= OnRelease;
		_uiItem.OnClick -= OnClick;
		
		IAPManager.OnBuyProductCompleted -= OnBuyProductCompleted;
	}
	
#endregion

	public void Activate(bool b)
	{
		Sprite.gameObject.SetActive(b);
		collider.enabled = b;
	}
	
	public void Unlock(bool b)
	{
		LockGO.SetActive(!b);
	}

	private IEnumerator TestForPick()
	{
		while(_dragging)
		{
			// Example with GrabDistance 20: grabbed at (100, 100) and now at (125, 105), dx 25
			// exceeds 20 and dy 5 stays under it, so the button is picked.
			if(Mathf.Abs(_grabPos.x - _uiItem.Touch.position.x) > GrabDistance &&
				Mathf.Abs(_grabPos.y - _uiItem.Touch.position.y) < GrabDistance)
			{
				if(OnItemButtonPicked != null) {
					OnItemButtonPicked(this);
				}
				_dragging = false;
			}
			
			if(_dragging)
			{
				// Double tap sensitivity test (has to be test for at least 0.25f seconds to say it's not a double tap)
				_currentPos = _uiItem.Touch.position;
				_dragDistance = Vector3.Distance(_currentPos, _lastPos);
				// A jump over ClickDistance within one frame restarts the hold timer; otherwise
				// frame time accumulates.
				if(_dragDistance > ClickDistance) {
					_pressingDuration = 0;
				}
				_pressingDuration += Time.deltaTime;
				// Also picks as soon as horizontal travel beats vertical travel, for example at
				// (103, 101) from (100, 100).
				if((_pressingDuration > 0.25f && Mathf.Abs(_grabPos.y - _uiItem.Touch.position.y) < GrabDistance) ||
					Mathf.Abs(_grabPos.x - _uiItem.Touch.position.x) > Mathf.Abs(_grabPos.y - _uiItem.Touch.position.y))
				{
					if(OnItemButtonPicked != null) {
						OnItemButtonPicked(this);
					}
					_dragging = false;
				}
				_lastPos = _uiItem.Touch.position;
			}
			
			yield return null;
		}
	}
	
	private void OnDown()
	{
		_dragging = true;
		_grabPos = _currentPos = _lastPos = _uiItem.Touch.position;
		_pressingDuration = 0;
		StartCoroutine("TestForPick");
	}
	
	private void OnClick()
	{
		if(Mathf.Abs(_grabPos.x - _uiItem.Touch.position.x) < ClickDistance) {
			if(OnItemButtonClicked != null) {
				OnItemButtonClicked(this);
			}
		} else {
			Debug.Log("INVALID CLICK");
		}
	}
	
	private void OnRelease()
	{
		_dragging = false;
		_pressingDuration = 0;
	}
	
	private void OnBuyProductCompleted(string IAP_ID)
	{
		// Ignores the reported ID and rechecks the button's own, so the ID that unlocks everything
		// also unlocks this button.
		if(IAPManager.IsProductUnlocked(ItemAsset.IAP_ID)) {
			Unlock(true);
		}
	}
}
