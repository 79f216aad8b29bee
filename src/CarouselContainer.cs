/*
 * Lays item prefabs out on a circle around this object and spins the whole ring around Y from drag
 * input. After a release it eases the ring to a snapped item and marks that item selected.
 * LoadContent builds the ring at Start. Update fades items by depth, turns them toward the camera
 * and drives rotation through HandleSwipe, while LateUpdate measures the per-frame rotation speed
 * that the selection coroutine waits on. A release reaches FindSnapAngle, which sets the target
 * angle and direction that HandleSwipe consumes until the ring arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class CarouselContainer : MonoBehaviour
{
    public Camera CameraLookAt;
    /// <summary>
    /// dragForce scales drag speed, autoswipeForce is the per-second Lerp factor toward the snap
    /// angle, and swipeThres is the smallest release delta that counts as a swipe.
    /// </summary>
    public float dragForce = 0.5f, autoswipeForce = 0.1f, swipeThres = 10f;
    public int radius = 20;
    public bool doSnap = true;

    public Transform[] itemPrefabs;

    private DraggableContent _drag;
    private Transform _transform;
    private List<MainMenuItem> _listItems = new List<MainMenuItem>();
    private BoxCollider _collider;
    private Transform _camLookAt;
    private Vector3 _euler;
    /// <summary>
    /// _snapAngle and _swipeDirection are written by FindSnapAngle and read by HandleSwipe;
    /// _rotationAngle is the Y angle applied to the ring each frame.
    /// </summary>
    private float _tempDelta = 0, _snapAngle = 0, _rotationAngle = 0, _swipeDirection = 0;
    private int _snapIndex;
    private float _snapAngleDist = 0;

    public static int ANG_360 = 360, ANG_180 = 180;

    public static string ITEM_NAME_TAG = "cItem_";
    private float _speedTempStart;
    private bool _autoRotatting = false;
    private Vector2 _touchDelta;
    private Color _cTemp;
    private float _previousYAngle;
    /// <summary>
    /// Absolute change of the Y Euler angle in degrees over one frame, taken between Update and
    /// LateUpdate.
    /// </summary>
    private float _rotationSpeed;

    void Awake() 
	{
        _autoRotatting = false;
        _transform = transform;
		
        if (!CameraLookAt) CameraLookAt = Camera.main;
        _camLookAt = CameraLookAt.transform;
		
		// DraggableContent supplies the drag state and touch events; its camera is set to the same
		// one the items face.
		_drag = transform.gameObject.AddComponent<DraggableContent>();
        _drag.activeCamera = CameraLookAt;

        _drag.OnTouchDown.AddListener += OnMouseDownHandler;
        _drag.OnTouchUp.AddListener += OnMouseUpHandler;

        _collider = GetComponent<BoxCollider>();
        // The trigger collider is a cube of side 2 × radius, 40 for the default radius of 20, so
        // it encloses the ring of items placed at that radius.
        _collider.isTrigger = true;
        _collider.size = new Vector3(radius * 2f, radius * 2, radius * 2);

    }

    void Start()
    {
        LoadContent();
    }

    void Update()
    {
        // Recorded before HandleSwipe rotates the ring, so LateUpdate can compare against it.
        _previousYAngle = _transform.rotation.eulerAngles.y;

        for (int i = 0; i < _listItems.Count; i++)
        {
            _cTemp = _listItems[i].SpriteColor;
            // Alpha falls linearly with world Z relative to the centre. With radius 20, an item at
            // the centre's depth gets 0.55, one 20 units lower in Z gets 1.0, and one 20 units
            // higher gets 0.1.
            _cTemp.a = -0.45f / (radius) * (_listItems[i].GetTransform.position.z - _transform.position.z) + 0.55f;
            _listItems[i].SpriteColor = _cTemp;
        }

        LookAtCamera();
        HandleSwipe();
    }

    void LateUpdate()
    {
        // SetSelectedItem treats values at or below 1 degree per frame as settled.
        _rotationSpeed = Mathf.Abs(_transform.rotation.eulerAngles.y - _previousYAngle);
    }

    public void ToggleInteraction(bool b)
    {
        // MainMenu switches this off while its settings screen is open.
        _drag.enabled = b;
    }

    void LookAtCamera()
    {
        for (int i = 0; i < _listItems.Count; i++)
        {
            _listItems[i].GetTransform.LookAt(_camLookAt);
        }

    }

    void LoadContent()
    {
        Transform item;
		Vector3 pos;
        float angle = 0;
		
		// With no prefabs the spacing below would divide by zero, so loading stops here.
		if (itemPrefabs.Length == 0) throw new System.InvalidOperationException("itemPrefabs is null!");

        // Spreads the items evenly around the circle: 4 prefabs give 90 degrees between items.
        float angDist = ANG_360 / itemPrefabs.Length;
        MainMenuItem mItem;

        // Existing children are destroyed so that only the instantiated items remain; Destroy
        // takes effect at the end of the frame.
        foreach (Transform t in _transform) 
		{
            Destroy(t.gameObject);
        }

        for (int i = 0; i < itemPrefabs.Length; i++) 
		{
            // In the ring's local space, angle 0 is placed at (0, 0, radius) and angle 90 at
            // (radius, 0, 0).
            pos = new Vector3(radius * Mathf.Sin(angle * Mathf.Deg2Rad), 0, radius * Mathf.Cos(angle * Mathf.Deg2Rad));
            
			item = Instantiate(itemPrefabs[i], Vector3.zero, Quaternion.identity) as Transform;
            // Names are zero-padded and counted from 1, so the first item is cItem_0001.
            item.name = ITEM_NAME_TAG + string.Format("{0:0000}", (i + 1));
            item.parent = _transform;
            item.localPosition = pos;
			item.gameObject.layer = 9;
            
            mItem = item.GetComponent<MainMenuItem>();
            mItem.ID = i;
            // Angle is the ring rotation that moves this item to local angle 180, which is (0, 0,
            // −radius) and the most opaque depth. With 4 items, placement angles 0, 90, 180 and
            // 270 give 180, 90, 0 and 270 (180 − 270 = −90, normalised to 270).
            mItem.Angle = NormalizeAngleDegrees((ANG_180 - angle));
            
            _listItems.Add(mItem);
            angle += angDist;
        }

        // The default selection needs _listItems filled, so it runs last.
        SelectDefaultItem();
    }

    void OnMouseDownHandler(params object[] args)
    {
        // Touching down cancels any snap motion, so the drag takes over from the ring's current
        // angle.
        _snapAngle = -1;
        _rotationAngle = 0;
        _autoRotatting = false;
    }

    void OnMouseUpHandler(params object[] args)
    {
        _snapAngle = -1;
        // args[0] is read as the release drag delta as a Vector2; only its X part steers the snap.
        _tempDelta = ((Vector2)args[0]).x;
        FindSnapAngle(_tempDelta);       
    }
	
	/// <summary>
	/// Computes the angle to snap to
	/// </summary>
    void FindSnapAngle(float delta, int injectIndex = -1)
    {
        if (doSnap)
        {
            float ang;
            int steps = 0;

            // An injected index forces selection of that item and sets delta to −1, which later
            // makes the ring turn toward higher angles.
            if (injectIndex >= 0)
            {
                delta = -1;
                steps = injectIndex;
            }
            else
            {
                // Steps are a twentieth of the delta, truncated and clamped to ±5. Delta 50 gives
                // 2, delta 120 gives 6 clamped to 5, and delta 15 gives 0 steps but keeps its sign
                // for the direction test below.
                if (Mathf.Abs(delta) > swipeThres)
                    steps = Mathf.Clamp((int)(delta * 0.05f), -5, 5);
                else
                {
                    steps = 0;
                    delta = 0;
                }
            }

            // The nearest item is found by raw angle difference from the current Y rotation,
            // without wrapping around 360.
            _snapAngleDist = _listItems[0].Angle - CurrentAngle;
            _snapAngle = _listItems[0].Angle;
            _snapIndex = 0;

            for (int i = 1; i < _listItems.Count; i++) 
			{
                ang = _listItems[i].Angle - CurrentAngle;
                if (Mathf.Abs(_snapAngleDist) > Mathf.Abs(ang)) 
				{
                    _snapAngle = _listItems[i].Angle;
                    _snapAngleDist = ang;
                    _snapIndex = i;
                }
            }

            if (injectIndex >= 0)
            {
                _snapIndex = steps;
                _snapAngle = _listItems[_snapIndex].Angle;
            }
            else
            {
                // From the nearest item the index moves by the step count with wrap-around, so a
                // strong swipe can land several items away.
                _snapIndex = CicleIndexList(_listItems, _snapIndex, steps);
                _snapAngle = _listItems[_snapIndex].Angle;
            }

            // The selection is applied only after the ring slows; see SetSelectedItem.
            StartCoroutine(SetSelectedItem(_snapIndex));
        }
        else
        {
            if (Mathf.Abs(delta) > swipeThres)
            {
                // Without snapping, the target is half the delta, clamped to ±180, used as an
                // absolute angle: delta 100 gives 50.
                _snapAngle = Mathf.Clamp((int)(delta * 0.5f), -ANG_180, ANG_180);
            }
            else
            {
                _snapAngle = CurrentAngle;
                delta = 0;
            }
        }

        // A positive delta turns the ring toward lower angles, as the drag in HandleSwipe does, so
        // the target is moved 360 below the current angle when it lies above it; a negative delta
        // does the opposite. Example: current 315, target 30 and delta −1 give target 390, reached
        // by turning up 75 degrees.
        if (delta > 0)
        {
            _swipeDirection = 1f;
            if (_snapAngle > CurrentAngle)
            {
                _snapAngle -= ANG_360;
            }
        }
        else if (delta < 0)
        {
            if (_snapAngle < CurrentAngle)
            {
                _snapAngle = ANG_360 + _snapAngle;
            }
            _swipeDirection = -1f;
        }
        else
        {
            _swipeDirection = 0;
        }

        // Auto-rotation starts from the current angle on the next HandleSwipe.
        _rotationAngle = CurrentAngle;
        _autoRotatting = true;
    }

    IEnumerator SetSelectedItem(int itemID)
    {
        yield return new WaitForSeconds(0.3f); // wait for the carousel to slow down to some point

        // _rotationSpeed is refreshed in LateUpdate, so this loop checks once per frame until the
        // ring turns by 1 degree or less per frame.
        while (_rotationSpeed > 1f)
        {
            yield return null;
        }

        SetSelected(itemID);
    }

    void HandleSwipe()
    {
        if (_drag.IsDragging)
        {
            // The drag rotates the ring opposite to the X delta, scaled by dragForce and frame
            // time.
            _rotationAngle = CurrentAngle - _drag.DeltaX * dragForce * Time.deltaTime;
            _transform.rotation = Quaternion.Euler(new Vector3(0, _rotationAngle, 0));

        }
        else if (_autoRotatting)
        {
            // Each frame the Lerp closes a fraction autoswipeForce × deltaTime of the gap: with
            // 0.1 at 60 fps, that is about 0.17% of the remaining angle per frame.
            _rotationAngle = Mathf.Lerp(_rotationAngle, _snapAngle, autoswipeForce * Time.deltaTime);
            _transform.rotation = Quaternion.Euler(new Vector3(0, _rotationAngle, 0));

            // The motion ends once the angle has passed the target on the swipe side or is within
            // 0.1 degree of it; the rotation is then set exactly to the target.
            if (((_swipeDirection > 0) && (_rotationAngle < _snapAngle)) ||
                ((_swipeDirection < 0) && (_rotationAngle > _snapAngle)) ||
                Mathf.Abs(_snapAngle - _rotationAngle) <= 0.1f)
            {
                _transform.rotation = Quaternion.Euler(new Vector3(0, _snapAngle, 0));
                _tempDelta = 0;
                _autoRotatting = false;
            }
        }
    }

    void SetSelected(int index) 
	{   
        for (int i = 0; i < _listItems.Count; i++) 
		{
			// Each item is told whether it is the chosen one; only the chosen item reports to
			// MainMenu.
			_listItems[i].SetSelected(index == i);
		}
    }

    void ClearSelections(int expetionIndex) 
	{
        for (int i = 0; i < _listItems.Count; i++) 
		{
            if (expetionIndex != i) 
				_listItems[i].SetSelected(false);
        }
    }

    void SelectDefaultItem()
    {
        List<int> itemsUnlocked = new List<int>();

        for (int i = 0; i < _listItems.Count; i++)
        {
            // Candidates are items flagged SnapToOnStart, items whose product is unlocked, or
            // every item when MajorityBought is true. At least one candidate is required, since
            // indexing an empty list throws.
            if (_listItems[i].SnapToOnStart ||
                IAPManager.IsProductUnlocked(_listItems[i].IAPName) ||
                IAPManager.MajorityBought)
            {
                itemsUnlocked.Add(i);
            }
        }
        // The int overload of Random.Range excludes the upper bound, so this always yields a valid
        // index into the candidates.
        int rand = Random.Range(0, itemsUnlocked.Count);
        int randomItemIndex = itemsUnlocked[rand];
        // The ring starts 75 degrees short of the chosen item's angle, and the injected snap below
        // turns it up to that item.
        transform.rotation = Quaternion.Euler(new Vector3(0, _listItems[randomItemIndex].Angle - 75, 0));
        SetSelected(randomItemIndex);
        FindSnapAngle(0, randomItemIndex);
    }

    public float CurrentAngle
    {
        get { return _transform.rotation.eulerAngles.y; }
    }

    public Transform GetTransform
    {
        get { return _transform; }
    }

    public static float NormalizeAngleDegrees(float angle)
    {
        // C# % keeps the sign of the dividend, so −90 stays −90 and is then lifted to 270; 450
        // becomes 90.
        return (angle %= ANG_360) >= 0 ? angle : (angle + ANG_360);
    }

    /// <summary>
    /// Steps one index at a time with wrap-around. With a count of 4, index 3 and +2 go 3 → 0 → 1,
    /// and index 0 with −1 goes to 3. Zero steps return the index unchanged.
    /// </summary>
    public static int CicleIndexList<T>(List<T> list, int currentIndex, int nIndexes)
    {
        if (nIndexes == 0)
        {
            return currentIndex;
        }

        for (int i = nIndexes; i != 0; i += ((nIndexes > 0) ? -1 : 1))
        {
            int newIndex = currentIndex + ((nIndexes > 0) ? 1 : -1);

            if (nIndexes > 0)
            {
                if (newIndex >= list.Count)
                {
                    currentIndex = 0;
                }
                else
                {
                    currentIndex = newIndex;
                }
            }
            else
            {
                if (newIndex < 0)
                {
                    currentIndex = list.Count - 1;
                }
                else
                {
                    currentIndex = newIndex;
                }
            }
        }

        return currentIndex;
    }
}
