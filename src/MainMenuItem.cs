/*
 * Holds one carousel item's purchase data and tints its sprite. Start picks white for open or
 * unlocked items and gray for locked ones, the carousel edits the alpha through SpriteColor, and
 * Update copies the colour to the sprite each frame. When selected, the item reports its unlock
 * state and names to MainMenu.
 */
using UnityEngine;

public class MainMenuItem : MonoBehaviour
{
    public bool SnapToOnStart;
    public bool AlwaysOpen;
    public string IAPName;
    public string DollName;

    private tk2dSprite _sprite;
    private Transform _transform;
    private Color _color = Color.white;

    public int ID { get; set; }
    public float Angle { get; set; }

    public Transform GetTransform
    {
        get { return _transform; }
        set { _transform = value; }
    }

    public Color SpriteColor
    {
        get { return _color; }
        set { _color = value; }
    }

    private void Awake()
    {
        _sprite = GetComponent<tk2dSprite>();
        _transform = transform;
    }

    private void Start()
    {
        _color = AlwaysOpen || IAPManager.IsProductUnlocked(IAPName) ? Color.white : Color.gray;
    }

    private void Update()
    {
        _sprite.color = _color;
    }

    public void SetSelected(bool value)
    {
        // Deselection does nothing; only the selected item updates the menu.
        if (value)
        {
            MainMenu.Instance.SetButtonActive(AlwaysOpen || IAPManager.IsProductUnlocked(IAPName), DollName, IAPName);
        }
    }
}
