// Stand-in for 2D Toolkit (sprites, text, camera and UI input); rendering is not rebuilt, input routing is.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : UnityEngine.Object
{
}

public class tk2dSpriteCollection : UnityEngine.Object
{
	public tk2dSpriteCollectionData spriteCollection;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public string spriteName;

	private Color _color = Color.white;
	private Vector3 _scale = Vector3.one;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public void SetSprite(tk2dSpriteCollectionData collection, string name)
	{
		Collection = collection;
		spriteName = name;
	}

	public void SetSprite(tk2dSpriteCollectionData collection, int id)
	{
		Collection = collection;
		spriteName = id.ToString();
	}

	public void SetSprite(string name)
	{
		spriteName = name;
	}

	/// <summary>
	/// Empty here, so nothing is rebuilt. In 2D Toolkit, Build regenerates the sprite's mesh.
	/// </summary>
	public void Build()
	{
	}

	/// <summary>
	/// Always a box 100 by 100 times scale, centred on the origin, whatever sprite is set. 2D
	/// Toolkit measures the sprite's own geometry instead.
	/// </summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(100f * _scale.x, 100f * _scale.y, 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	private string _text = "";
	private Color _color = Color.white;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}
}

public class tk2dCamera : MonoBehaviour
{
	private float _zoomFactor = 1f;

	public float ZoomFactor
	{
		get { return _zoomFactor; }
		set { _zoomFactor = value; }
	}
}

public struct tk2dUITouch
{
	public TouchPhase phase;
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;

	public tk2dUITouch(TouchPhase phase, int fingerId, Vector2 position, Vector2 deltaPosition, float deltaTime)
	{
		this.phase = phase;
		this.fingerId = fingerId;
		this.position = position;
		this.deltaPosition = deltaPosition;
		this.deltaTime = deltaTime;
	}
}

public class tk2dUIItem : MonoBehaviour
{
	internal static readonly List<tk2dUIItem> PressedItems = new List<tk2dUIItem>();

	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnClick;

	private tk2dUITouch _touch;

	public tk2dUITouch Touch
	{
		get { return _touch; }
	}

	public bool IsPressed
	{
		get { return PressedItems.Contains(this); }
	}

	public void Press(tk2dUITouch touch)
	{
		_touch = touch;
		if (!PressedItems.Contains(this))
		{
			PressedItems.Add(this);
		}
		if (OnDown != null)
		{
			OnDown();
		}
	}

	public void UpdateTouch(tk2dUITouch touch)
	{
		_touch = touch;
	}

	public void Release()
	{
		if (!PressedItems.Remove(this))
		{
			return;
		}
		if (OnRelease != null)
		{
			OnRelease();
		}
		if (OnClick != null)
		{
			OnClick();
		}
	}

	private void OnDisable()
	{
		PressedItems.Remove(this);
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
	public event Action<tk2dUIToggleButton> OnToggle;

	public bool isOn;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value)
			{
				return;
			}
			isOn = value;
			if (OnToggle != null)
			{
				OnToggle(this);
			}
		}
	}

	private void OnEnable()
	{
		uiItem.OnClick += ButtonClick;
	}

	private void OnDisable()
	{
		uiItem.OnClick -= ButtonClick;
	}

	private void ButtonClick()
	{
		IsOn = !IsOn;
	}
}

public class tk2dUIManager : MonoBehaviour
{
	private static tk2dUIManager _instance;

	public event Action OnInputUpdate;

	public static tk2dUIManager Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType<tk2dUIManager>();
				if (!_instance)
				{
					_instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
				}
			}
			return _instance;
		}
	}

	public static tk2dUIManager Instance__NoCreate
	{
		get { return _instance ? _instance : FindObjectOfType<tk2dUIManager>(); }
	}

	/// <summary>
	/// Ignores go and always returns Camera.main. 2D Toolkit looks for the UI camera whose layer
	/// mask takes the object's layer.
	/// </summary>
	public Camera GetUICameraForControl(GameObject go)
	{
		return Camera.main;
	}

	private void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);
			tk2dUITouch touch = new tk2dUITouch(t.phase, t.fingerId, t.position, t.deltaPosition, Time.deltaTime);
			foreach (tk2dUIItem item in tk2dUIItem.PressedItems.ToArray())
			{
				if (item)
				{
					item.UpdateTouch(touch);
				}
			}
		}
		if (OnInputUpdate != null)
		{
			OnInputUpdate();
		}
	}
}
