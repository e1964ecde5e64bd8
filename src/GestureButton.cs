using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A handle on the screen that reports the finger pressing it, so that its owner can follow the
/// rest of that finger's gesture.
/// </summary>
public class GestureButton : MonoBehaviour, IPointerDownHandler
{
    public event Action<PointerEventData> OnButtonDown;

    public void OnPointerDown(PointerEventData eventData) => OnButtonDown?.Invoke(eventData);
}
