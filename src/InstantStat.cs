/*
 * Holds one instant stat's type, icon, remaining-time label and local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstantStat : MonoBehaviour
{
    public EInstantStatType type;

    public Image img_icon;
    public Text txt_left_time;

    internal Vector3 localPosition;
}
