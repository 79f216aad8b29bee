/*
 * Drives one item object: it sets the sprite from its ItemAsset, fixes the depth by group, and
 * animates the item with HOTween on pickup, attach, flash and fade. A child ItemDraggable does the
 * dragging. This class re-raises its start and stop events with the Item and keeps the sprite on
 * layer 12 while moving and on layer 0 at rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

public class Item : MonoBehaviour
{
	public ItemAsset ItemAsset;
	public bool Placed;
	
	public event Action<Item> OnItemStartDrag;
	public event Action<Item> OnItemStopDrag;
	public event Action<Item> OnItemAttach;

	private tk2dSprite _sprite;
	private Transform _transform;
	private ItemDraggable _draggable;

	/// <summary>
	/// Whole-number coordinates get 0.0001 added and others pass unchanged: x 2 becomes 2.0001, 0
	/// becomes 0.0001, -1 becomes -0.9999, and 2.5 stays 2.5.
	/// </summary>
	public Dictionary<string, object> Dict
	{
		get
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict["ID"] = ItemAsset.InternalID;
			dict["posX"] = (_transform.localPosition.x % 1 == 0) ? _transform.localPosition.x + 0.0001f : _transform.localPosition.x;
			dict["posY"] = (_transform.localPosition.y % 1 == 0) ? _transform.localPosition.y + 0.0001f : _transform.localPosition.y;
			dict["posZ"] = (_transform.localPosition.z % 1 == 0) ? _transform.localPosition.z + 0.0001f : _transform.localPosition.z;
			return dict;
		}
	}
	
	public bool FirstDrag;

#region UNITY METHODS

	/// <summary>
	/// Needs a tk2dSprite and an ItemDraggable among the children.
	/// </summary>
	private void Awake()
	{
		_transform = transform;
		_sprite = GetComponentInChildren<tk2dSprite>();
		_draggable = GetComponentInChildren<ItemDraggable>();
		_draggable.OnStartDrag += OnStartDrag;
		_draggable.OnStopDrag += OnStopDrag;
	}

	/// <summary>
	/// The sprite is assigned here rather than in Awake, so a caller must set ItemAsset, for
	/// example through SetItemAsset, before Start runs on the new object.
	/// </summary>
	private void Start()
	{
		_sprite.SetSprite(ItemAsset.ItemSpriteCollection.spriteCollection, ItemAsset.ItemSpriteId);
		_sprite.Build();
	}

#endregion

	public tk2dSprite Sprite {
		get { return _sprite; }
	}

	public void SetItemAsset(ItemAsset itemAsset)
	{
		ItemAsset = itemAsset;

		// The z is written into the asset object itself, so every Item using that asset sees the
		// new depth; groups range from Legs0 at -0.04 to Accessory1 at -0.13.
		switch (ItemAsset.Group)
		{
			case ItemAsset.GroupEnum.Head: ItemAsset.AttachPos.z = -0.1f; break;
			case ItemAsset.GroupEnum.Face: ItemAsset.AttachPos.z = -0.09f; break;
			case ItemAsset.GroupEnum.Torso0: ItemAsset.AttachPos.z = -0.07f; break;
			case ItemAsset.GroupEnum.Torso1: ItemAsset.AttachPos.z = -0.08f; break;
			case ItemAsset.GroupEnum.Legs0: ItemAsset.AttachPos.z = -0.04f; break;
			case ItemAsset.GroupEnum.Legs1: ItemAsset.AttachPos.z = -0.06f; break;
			case ItemAsset.GroupEnum.Feet: ItemAsset.AttachPos.z = -0.05f; break;
			case ItemAsset.GroupEnum.Accessory0: ItemAsset.AttachPos.z = -0.11f; break;
			case ItemAsset.GroupEnum.Accessory1: ItemAsset.AttachPos.z = -0.13f; break;
		}
		_transform.position = new Vector3(_transform.position.x, _transform.position.y, ItemAsset.AttachPos.z);
	}
	
	public void Attach()
	{
		_sprite.gameObject.layer = 12;
		
		// Tweens to AttachPos over 0.2 seconds; only on completion does it restore layer 0 and
		// raise OnItemAttach.
		HOTween.To(_transform, 0.2f, new TweenParms().Prop("localPosition", ItemAsset.AttachPos).OnComplete(() => {
			_sprite.gameObject.layer = 0;
			
			if(OnItemAttach != null) {
				OnItemAttach(this);
			}
			
		}));
	}
	
	public void Pickup(Vector3 pos)
	{
		_sprite.gameObject.layer = 12;
		_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		pos.z = ItemAsset.AttachPos.z;
		_transform.position = pos;
		
		// Starts a drag from code so the item follows the pointer at once, while its scale pops
		// from half to full over 0.3 seconds.
		_draggable.StartDrag();
		_transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		
		HOTween.To(_transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutBack));
	}
	
	public void PickupAndAttach(Vector3 pos)
	{
		_sprite.gameObject.layer = 12;
		_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		pos.z = ItemAsset.AttachPos.z;
		_transform.position = pos;

		// Dragging stays off for the whole 0.7-second sequence, 0.3 seconds of scaling then 0.4 of
		// moving, and comes back in the completion callback before OnItemAttach.
		_draggable.enabled = false;
		
		Sequence seq = new Sequence();
		
		_transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		seq.Append(HOTween.To(_transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutBack)));
		seq.Append(HOTween.To(_transform, 0.4f, new TweenParms().Prop("localPosition", ItemAsset.AttachPos).OnComplete(() => {
			_sprite.gameObject.layer = 0;
			_draggable.enabled = true;
			
			if(OnItemAttach != null) {
				OnItemAttach(this);
			}
		})));
		
		seq.Play();
	}
	
	public void Flash()
	{
		Sequence seq = new Sequence();
		
		// Tints the sprite and grows it by 2% over 0.2 seconds, then restores white and unit scale
		// over another 0.2.
		seq.Append(HOTween.To(_sprite, 0.2f, new TweenParms().Prop("color", new Color(1.0f, 0.87f, 1.0f, 1.0f)).Prop("scale", new Vector3(1.02f, 1.02f, 1.02f))));
		seq.Append(HOTween.To(_sprite, 0.2f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).Prop("scale", new Vector3(1, 1, 1))));
		
		seq.Play();
	}
	
	public void FadeOut(float duration = 0.5f, float delay = 0)
	{
		// Only alpha reaches 0; the object stays active and in place.
		HOTween.To(_sprite, duration, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0)).Delay(delay));
	}

	private void OnStartDrag(ItemDraggable itemDraggable)
	{
		_sprite.gameObject.layer = 12;
		
		if(OnItemStartDrag != null) {
			OnItemStartDrag(this);
		}
	}
	
	private void OnStopDrag(ItemDraggable itemDraggable)
	{
		_sprite.gameObject.layer = 0;
		
		if(OnItemStopDrag != null) {
			OnItemStopDrag(this);
		}
	}
}
