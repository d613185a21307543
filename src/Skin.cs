/*
 * Holds data for one skin grid entry; Select makes it the manager's current selection and redraws
 * the detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skin : MonoBehaviour
{
    public Skin_Type st;
    public Cost_Type ct;
    public SkinManager sm;

    public int num;
    public int have;
    public string skin_name;
    public string have_savename;

    public int cost;
    public int stat;

    public Image img_icon;

    public void Select()
    {
        sm.now_skin = this;
        sm.select_skin = num;
        sm.Refresh();
    }
}
