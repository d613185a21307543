/*
 * Holds two references, an event button object and a skill bubble toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionManager : MonoBehaviour
{
    public GameObject btn_event;
    public Toggle tglSkillBubble;
}
