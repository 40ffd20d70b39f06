// Stand-in for Unity's UI controls (Selectable, Button, Toggle, ToggleGroup): a pointer click drives them; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool _isOn;
        private ToggleGroup _group;

        public bool isOn
        {
            get { return _isOn; }
            // Turning off always succeeds here. Unity's Toggle forces itself back on when it is
            // the only one on in its group and allowSwitchOff is false.
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                if (value && _group != null)
                {
                    _group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null)
                {
                    _group._toggles.Remove(this);
                }
                _group = value;
                if (value != null)
                {
                    value._toggles.Add(this);
                    if (_isOn)
                    {
                        value.NotifyToggleOn(this);
                    }
                }
            }
        }

        /// <summary>
        /// Any pointer button toggles here, while Unity's Toggle reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && !(_isOn && _group != null && !_group.allowSwitchOff))
            {
                isOn = !_isOn;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> _toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle p_toggle)
        {
            foreach (Toggle toggle in _toggles.ToArray())
            {
                if (toggle != p_toggle)
                {
                    toggle.isOn = false;
                }
            }
        }
    }
}
