/*
 * Holds an array of UI Text references, exposed to the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
public class Menu_v2 : MonoBehaviour
{
    public Text[] obj;
}
