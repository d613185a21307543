using UnityEngine;
using UnityEngine.UI;

/// <summary>A shop slot: its cost and info labels.</summary>
public class Item : MonoBehaviour
{
    public Text txt_cost;
    public Text txt_info;
}
