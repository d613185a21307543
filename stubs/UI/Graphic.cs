// Stand-in for Unity UI's Graphic, MaskableGraphic, Image and Text (not the real library): they keep their state; Text reports changes to the host.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        private float m_FillAmount = 1f;

        /// <summary>Kept within 0..1, as Unity does.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                if (value == null) value = "";
                if (m_Text == value) return;
                m_Text = value;
                Engine.ReportText(gameObject.name, value);
            }
        }
    }
}
