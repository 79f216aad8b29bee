/*
 * Tracks a single drag and reports it through two dispatchers: OnTouchDown passes this component,
 * and OnTouchUp passes the last delta and whether movement happened. On devices the first touch's
 * phases drive the state and its deltaPosition is the delta. In the Unity editor the mouse is used
 * instead, with the delta computed each frame from the previous position. Callers poll IsDragging
 * and Delta between the two events.
 */
using UnityEngine;

public class DraggableContent : MonoBehaviour 
{
	bool _dragging;
	
	Ray _ray;
	float _rayDist = 1000.0f;

	Vector2 _prevMouse = Vector3.zero;
	Vector2 _currMouse = Vector3.zero;
	Vector2 _deltaMouse = Vector3.zero;

	bool _moved;

	EventDispatcher _onTouchDown = new EventDispatcher();
	EventDispatcher _onTouchUp = new EventDispatcher();

	public Camera activeCamera;
	
	void Start() 
	{
		_dragging = false;

		if(!activeCamera)
		{
			activeCamera = Camera.main;
		}
	}
	
	void Update() 
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				_deltaMouse = Input.GetTouch(0).deltaPosition;
				_dragging = true;
				_moved = false;
				_onTouchDown.Dispatch(this);
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				// Stationary phases leave the delta at its last Moved value.
				_moved = true;
				_deltaMouse = Input.GetTouch(0).deltaPosition;
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
			{
				_dragging = false;
				// Listeners get the delta and whether any Moved phase occurred since Began.
				_onTouchUp.Dispatch(_deltaMouse, _moved);
			}
		}

		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if(Input.GetMouseButtonDown(0)) 
			{
				_ray = activeCamera.ScreenPointToRay(Input.mousePosition);

				// A drag starts only if the ray hits some collider within 1000 units, not
				// necessarily one on this object.
				if(Physics.Raycast(_ray, _rayDist)) 
				{
					_dragging = true;

					_deltaMouse = Vector2.zero;
					_prevMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);	
	
					_onTouchDown.Dispatch(this);
					// Returning skips the per-frame delta update, so the delta stays zero on the
					// press frame.
					return;
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{	
				_currMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);		
				_deltaMouse = _currMouse - _prevMouse;				
				_prevMouse = _currMouse;

				_dragging = false;

				// Moved is true whenever the delta from the last frame is non-zero; a release
				// after holding still gives (0,0) and false.
				_onTouchUp.Dispatch(_deltaMouse, (_deltaMouse.magnitude!=0));
				return;
			}

			if(_dragging) 
			{	
				_currMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);		
				_deltaMouse = _currMouse - _prevMouse;				
				_prevMouse = _currMouse;
			}
		}
	}

	public EventDispatcher OnTouchDown
	{
		get
		{
			return _onTouchDown;
		}
	}

	public EventDispatcher OnTouchUp
	{
		get
		{
			return _onTouchUp;
		}
	}

	public bool IsDragging
	{
		get
		{
			return _dragging;
		}
	}
	
	public float DeltaX
	{
		get
		{
			return _deltaMouse.x;
		}
	}
	
	public float DeltaY
	{
		get
		{
			return _deltaMouse.y;
		}
	}
	
	public Vector2 Delta
	{
		get
		{
			return _deltaMouse;
		}
	}
}
