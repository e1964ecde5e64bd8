/*
 * A Selectable that raises Trigger on pointer clicks while it is interactable, with every state
 * tint set to white.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pelnoria.WindowsAndWidgets
{
    [DisallowMultipleComponent]
    public class PointerClickHandler : Selectable, IPointerClickHandler
    {
        public event Action Trigger;

        protected override void Start()
        {
            base.Start();

            // A colorMultiplier of 1 and a fadeDuration of 0 keep the tint white with no
            // transition. Assigning it after base.Start replaces any colors set in the inspector.
            colors = new ColorBlock()
            {
                normalColor = Color.white,
                pressedColor = Color.white,
                selectedColor = Color.white,
                disabledColor = Color.white,
                highlightedColor = Color.white,
                colorMultiplier = 1,
                fadeDuration = 0
            };
        }

        public void OnPointerClick(PointerEventData EventData)
        {
            // Clicks are ignored while disabled or blocked by a CanvasGroup, and nothing happens
            // when there are no subscribers.
            if (IsInteractable()) Trigger?.Invoke();
        }
    }
}
