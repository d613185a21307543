/*
 * Switches between UI windows by deactivating every object in windows and then activating one,
 * either on request or, when reset is set, each time this component is enabled.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public bool reset;
    public int reset_num;
    public GameObject[] windows;
    public void Close_All_Windows()
    {
        for (int i=0; i<windows.Length; i++)
        {
            windows [i].SetActive (false);
        }
    }
    void OnEnable()
    {
        if (reset)
        {
            Close_All_Windows ();
            // reset_num indexes windows, so it must lie between 0 and windows.Length - 1.
            windows [reset_num].SetActive (true);
        }
    }
    public void Format_Menu()
    {
      
    }

    public void Open_Menu(GameObject open_object)
    {
        Close_All_Windows ();
        open_object.SetActive (true);
    }
}
