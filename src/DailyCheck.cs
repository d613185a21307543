using System;
using System.Globalization;
using UnityEngine;

/// <summary>Holds the loading icon shown while a server request runs, and checks the daily event once at start.</summary>
public class DailyCheck : MonoBehaviour
{
    public GameObject icon_loading;

    void Start()
    {
        // Today's date in the form of the event's days (MM/dd/yyyy).
        DailyEvent.instance.CheckDailyEvent(DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
    }
}
