/*
 * Makes a sprite wander, pulse in size and shift colour without end. Two independent tween loops
 * are started in Start, and each tween's OnComplete callback starts the next one.
 */
using Holoville.HOTween;
using UnityEngine;

public class Spotlight : MonoBehaviour
{
    public float XMovementRange = 10.0f;
    public float YMovementRange = 10.0f;
    public float ZMovementRange = 10.0f;
    public float MinAnimDuration = 2.0f;
    public float MaxAnimDuration = 20.0f;
    public float ScaleRange = 1.0f;

    private Transform _transform;
    private Vector3 _origPos;
    private float _origScale;
    private tk2dSprite _sprite;

    private void Awake()
    {
        _transform = transform;
        // The origin is captured once, so every target is chosen around the starting point and the
        // light never drifts away.
        _origPos = _transform.position;
        _origScale = _transform.localScale.x;
        _sprite = GetComponentInChildren<tk2dSprite>();
    }

    private void Start()
    {
        AnimatePos();
        AnimateColor();
    }

    private void AnimatePos()
    {
        // The uniform scale is picked within ±ScaleRange of the original X scale: with 1 and 1, it
        // ranges from 0 to 2.
        float s = Random.Range(_origScale - ScaleRange, _origScale + ScaleRange);
        // With the defaults, each leg takes 2 to 20 seconds, and its completion immediately picks
        // a new random target.
        HOTween.To(_transform,
                    Random.Range(MinAnimDuration, MaxAnimDuration),
                    new TweenParms().Prop("position", new Vector3(_origPos.x + Random.Range(-XMovementRange, XMovementRange),
                                                                  _origPos.y + Random.Range(-YMovementRange, YMovementRange),
                                                                  _origPos.z + Random.Range(-ZMovementRange, ZMovementRange)))
                                    .Prop("localScale", new Vector3(s, s, s))
                    .OnComplete(AnimatePos));
    }

    private void AnimateColor()
    {
        HOTween.To(_sprite,
                    Random.Range(MinAnimDuration, MaxAnimDuration),
                    new TweenParms().Prop("color", new Color(Random.Range(.5f, 1), Random.Range(.5f, 1), Random.Range(.5f, 1), Random.Range(.2f, .4f))).OnComplete(AnimateColor));
    }
}
