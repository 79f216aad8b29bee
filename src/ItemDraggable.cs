/*
 * Makes an object follow a touch. On press it records the grab offset and subscribes
 * UpdateBtnPosition to the tk2d UI manager's input update, which eases the object toward the touch
 * and tilts it by its horizontal speed. On release it unsubscribes and tweens the rotation back to
 * identity. StartDrag fakes a press at the mouse position, and isBtnActive guards against double
 * subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

public class ItemDraggable : tk2dUIBaseItemControl
{
	public event Action<ItemDraggable> OnStartDrag;
	public event Action<ItemDraggable> OnStopDrag;
	
	public tk2dUIManager uiManager;
	public bool Active = false;
	
	

	public float EaseAmount = 0.8f;
	public float TiltDragDegrees = 10.0f;
	public float TiltDragForce = 40.0f;
	public float ResetRotationTime = 0.1f;

	private Vector3 _lastPos;
	private Transform _transform;
	private float _currentAngle;
	private TweenParms _resetRotationTween;
	
	private bool isBtnActive;


#region Setters

	private Vector3 offset = Vector3.zero;
	public Vector3 Offset
	{
		set
		{
			offset = value;
		}
	}

	public Vector3 TouchPos
	{
		get
		{
			Vector2 coordReal = uiItem.Touch.position;
			Camera cam = tk2dUIManager.Instance.GetUICameraForControl(this.gameObject);
			
			return cam.ScreenToWorldPoint( new Vector3(coordReal.x, coordReal.y, _transform.position.z - cam.transform.position.z));
		}
	}
	
#endregion
	
	private void Awake()
	{
		_transform = transform;
		_resetRotationTween = new TweenParms().Prop("rotation", Quaternion.identity);
	}

	public void Activate(bool b)
	{
		// Removing before adding keeps exactly one UpdateBtnPosition subscription even if one
		// already exists.
		if(b == isBtnActive) { return; }
		
		Active = b;
		
		if(b) {
			tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
			tk2dUIManager.Instance.OnInputUpdate += UpdateBtnPosition;
			isBtnActive = true;
		} else {
			tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
			isBtnActive = false;
		}
	}
	
	private IEnumerator DraggingCoroutine()
	{
		// Each frame while the left mouse button is held, feeds the current mouse position as a
		// touch with the fixed ID 9999, then releases.
		while(Input.GetMouseButton(0))
		{
			uiItem.UpdateTouch(new tk2dUITouch(TouchPhase.Began, 9999, Input.mousePosition, Vector2.zero, 0.0f));
			yield return null;
		}
		uiItem.Release();
	}
	
	private void ResetTiltDrag()
	{
		// Needed to prevent huge jump for new position
		_lastPos = _transform.position;
		_currentAngle = 0;
	}
	
	public void StartDrag()
	{
		uiItem.Press(new tk2dUITouch(TouchPhase.Began, 9999, Input.mousePosition, Vector2.zero, 0.0f));
		StartCoroutine("DraggingCoroutine");
	}
	
#region UNITY METHODS

	private void OnEnable()
	{
		if(uiItem) {
			uiItem.OnDown += ButtonDown;
			uiItem.OnRelease += ButtonRelease;
		}
		Active = true;
	}
	
	private void OnDisable()
	{
		if(uiItem) {
			uiItem.OnDown -= ButtonDown;
			uiItem.OnRelease -= ButtonRelease;
		}
		
		if(isBtnActive) {
			if (tk2dUIManager.Instance__NoCreate != null) {
				tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
			}
			isBtnActive = false;
		}
		
		Active = false;
	}

#endregion
	
#region ROTATION
	float SpringLerp (float from, float to, float strength, float deltaTime)
    {
        // Takes one step per whole millisecond, each moving 0.001 × strength of the way, with
        // deltaTime capped at one second. Example: 0.016 s at strength 40 gives 16 steps of 4%,
        // leaving about 52% of the distance.
        if (deltaTime > 1.0f) deltaTime = 1.0f;
		int ds = Mathf.RoundToInt(deltaTime * 1000.0f);
		deltaTime = 0.001f * strength;
		for (int i = 0; i < ds; ++i) {
			from = Mathf.Lerp(from, to, deltaTime);
		}
		return from;
    }
#endregion
	
	private void UpdateBtnPosition()
	{
		// With EaseAmount 0.8 the nested SmoothStep gives about 0.97, so each input update covers
		// roughly 97% of the gap to the touch point.
		_transform.position = Vector3.Lerp(_transform.position, CalculateNewPos(), Mathf.SmoothStep(0, 1, (Mathf.SmoothStep(0, 1, EaseAmount))));
		UpdateBtnRotation();
	}

	private void UpdateBtnRotation()
	{
		Vector3 delta = _transform.position - _lastPos;
		_lastPos = _transform.position;
		// Example: moving 0.5 units right with TiltDragDegrees 10 adds 5 degrees before the spring
		// pulls the angle toward 0; the applied z angle has the opposite sign.
		_currentAngle += delta.x * TiltDragDegrees;
		_currentAngle = SpringLerp(_currentAngle, 0, TiltDragForce, Time.deltaTime);
		
		_transform.localRotation = Quaternion.Euler(0, 0, -_currentAngle);
	}
	
	private Vector3 CalculateNewPos()
	{
		Vector2 coordReal;
		
		if(uiItem != null) {
			coordReal = uiItem.Touch.position;
		} else {
			return _transform.position;
		}
		
		Camera cam = tk2dUIManager.Instance.GetUICameraForControl(this.gameObject);
		
		if(cam != null) {
			Vector3 worldPoint = cam.ScreenToWorldPoint( new Vector3(coordReal.x, coordReal.y, (transform.position.z - cam.transform.position.z)));
			// Depth stays at the object's own z, and the grab offset is added.
			worldPoint.z = _transform.position.z;
			worldPoint += offset;

			return worldPoint;
		}
		
		return _transform.position;
	}
	
	public void ButtonDown()
	{
		if(!isBtnActive) {
			tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
			tk2dUIManager.Instance.OnInputUpdate += UpdateBtnPosition;
			ResetTiltDrag();
		}
		isBtnActive = true;
		
		// Offset must be zero first because CalculateNewPos adds it; the result makes the first
		// computed position equal the current one, so the object does not jump.
		offset = Vector3.zero;
		offset = _transform.position - CalculateNewPos();
		
		if(OnStartDrag != null) {
			OnStartDrag(this);
		}
	}
	
	public void ButtonRelease()
	{
		if(isBtnActive) {
			tk2dUIManager.Instance.OnInputUpdate -= UpdateBtnPosition;
			// The rotation tween parameters are built once in Awake and reused on every release.
			HOTween.To(_transform, ResetRotationTime, _resetRotationTween);
		}
		isBtnActive = false;
		
		if(OnStopDrag != null) {
			OnStopDrag(this);
		}
	}
}
