using UnityEngine;

/// <summary>
/// The row of instant stat icons (timed buffs and perk states). Shown icons fill the slots from
/// the first one on.
/// </summary>
public class InstantStatManager : MonoBehaviour
{
    public InstantStat[] icons;

    void Awake()
    {
        foreach (InstantStat icon in icons)
        {
            icon.localPosition = icon.transform.localPosition;
            icon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The icon of this type shows while value is above 0. show_time puts the value in its label as
    /// seconds left; otherwise the label stays empty (value 1 / 0 only switches a perk icon).
    /// </summary>
    public void Refresh_InstantStat_Icon(EInstantStatType type, bool show_time, float value)
    {
        foreach (InstantStat icon in icons)
        {
            if (icon.type == type)
            {
                icon.gameObject.SetActive(value > 0);
                icon.txt_left_time.text = show_time ? string.Format("{0}", Mathf.CeilToInt(value)) : "";
            }
        }

        int slot = 0;
        foreach (InstantStat icon in icons)
        {
            if (icon.gameObject.activeSelf)
            {
                icon.transform.localPosition = icons[slot].localPosition;
                slot++;
            }
        }
    }
}
