/*
 * A Toggle that also fires toggleClickEvent on every click, whether or not its state changed.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Common
{
    public class Toggle_Self : Toggle
    {
        public UnityEvent toggleClickEvent = new UnityEvent();

        public override void OnPointerClick(PointerEventData p_eventData)
        {
            base.OnPointerClick(p_eventData);
            toggleClickEvent.Invoke();
        }
    }
}
