using UnityEngine;

/// <summary>Holds the loading icon shown while a server request runs.</summary>
public class DailyCheck : MonoBehaviour
{
    public GameObject icon_loading;
}
