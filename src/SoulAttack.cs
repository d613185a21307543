/*
 * Tracks the soul attack gauge, shown as a fill image and a percent label, and exposes itself
 * through the static instace field.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoulAttack : MonoBehaviour
{
    public bool is_ready;

    public Image img_gauge;
    public Text txt_percent;

    public float percent_origin;

    float _percent_current;
    public float percent_current
    {
        get { return _percent_current; }
        set
        {
            _percent_current = value;
            img_gauge.fillAmount = percent_current * 0.01f;

            // Reaching percent_origin clamps the value, marks the gauge ready and keeps the
            // overflow; with origin 100, setting 130 keeps 30.
            if (_percent_current >= percent_origin)
            {
                last_surplus_percent_temp = percent_current - percent_origin;
                _percent_current = percent_origin;
                is_ready = true;
            }

            txt_percent.text = string.Format("{0:N1}%", percent_current);
        }
    }
    float last_surplus_percent_temp;


    public static SoulAttack instace;

    GameManager gm;
    void Awake()
    {
        instace = this;
        gm = GameManager.instance;
    }

    /// <summary>
    /// Resetting empties the gauge and then re-applies any kept overflow, so a carried 30 starts
    /// the next fill at 30%.
    /// </summary>
    public void Reset_Soul_Gauge()
    {
        is_ready = false;
        percent_current = 0;
        if (last_surplus_percent_temp > 0)
        {
            float temp = last_surplus_percent_temp;
            last_surplus_percent_temp = 0;
            percent_current = temp;
        }
    }
}
