// Stand-in for Unity UI's Selectable, Button and Toggle (not the real library): they keep their state; a button fires its click event.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        private Image m_Image;

        /// <summary>The Image on the same GameObject (added if missing), as the button's target graphic.</summary>
        public Image image
        {
            get
            {
                if (m_Image == null)
                {
                    m_Image = GetComponent<Image>();
                    if (m_Image == null) m_Image = gameObject.AddComponent<Image>();
                }
                return m_Image;
            }
            set { m_Image = value; }
        }

        /// <summary>Whether a press reaches this widget: enabled and active in the hierarchy.</summary>
        protected bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Stand-in only: a tap on the button.</summary>
        public void Press()
        {
            if (IsActive()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { m_IsOn = value; }
        }
    }
}
