// Stand-in for Joystick Pack's Joystick: an on-screen stick; a press or drag sets the input from where the pointer is
// relative to the background's centre (one radius = 1), and a release puts it back to zero.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] protected RectTransform background;
    [SerializeField] private float deadZone;

    private Vector2 _input = Vector2.zero;

    public float Horizontal => _input.x;

    public float Vertical => _input.y;

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        var rect = background != null ? background : transform as RectTransform;
        var centre = rect != null ? (Vector2)rect.position : Vector2.zero;
        var radius = rect != null ? rect.sizeDelta / 2f : Vector2.one;
        var input = eventData.position - centre;
        input = new Vector2(radius.x > 0f ? input.x / radius.x : 0f, radius.y > 0f ? input.y / radius.y : 0f);
        var magnitude = input.magnitude;
        if (magnitude <= deadZone)
            input = Vector2.zero;
        else if (magnitude > 1f)
            input = input / magnitude;
        _input = input;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        _input = Vector2.zero;
    }
}
