using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The back key: each open window pushes what closes it, and a press runs and pops the last one.
/// </summary>
public class EscapeKeyHandler : MonoBehaviour
{
    public static EscapeKeyHandler instance;

    public bool isOn = true;
    List<OnEsc> esc_list = new List<OnEsc>();

    void Awake()
    {
        instance = this;
    }

    public void AddEscDelgate(OnEsc esc)
    {
        esc_list.Add(esc);
    }

    public void RemoveLastEscDel()
    {
        if (esc_list.Count > 0)
        {
            esc_list.RemoveAt(esc_list.Count - 1);
        }
    }

    /// <summary>
    /// The back key press. Nothing happens while isOn is false (a bot check that must be answered).
    /// </summary>
    public void OnEscape()
    {
        if (isOn && esc_list.Count > 0)
        {
            OnEsc esc = esc_list[esc_list.Count - 1];
            RemoveLastEscDel();
            esc.Invoke();
        }
    }
}
