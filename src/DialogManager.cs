/*
 * Runs a dialog as a chain. Start_Event stores the lines and the callback, then Show_Line shows
 * the current line and starts a timer. Either the timer or a tap on Next_Dialog moves to the next
 * line. Only one timer runs at a time, because each new line stops the previous one. Past the last
 * line the window closes and the callback runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Shows a dialog line by line (a tap on Next_Dialog or next_time seconds), then runs the callback.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public GameObject win_dialog;
    public Text txt_speaker;
    public Text txt_dialog;
    public float next_time = 3f;

    private List<Data_Dialog> dialog;
    private int index;
    private UnityAction end_action;
    private Coroutine cor_next;

    public void Start_Event(List<Data_Dialog> list, UnityAction callback)
    {
        dialog = list;
        index = 0;
        end_action = callback;
        win_dialog.SetActive(true);
        Show_Line();
    }

    public void Next_Dialog()
    {
        // Taps made while no dialog is showing are ignored.
        if (!win_dialog.activeSelf)
        {
            return;
        }
        index++;
        Show_Line();
    }

    void Show_Line()
    {
        // Stopping the old timer first keeps a tap that is followed by the timer from skipping two
        // lines.
        if (cor_next != null)
        {
            StopCoroutine(cor_next);
            cor_next = null;
        }

        if (index < dialog.Count)
        {
            txt_speaker.text = dialog[index].speaker;
            // A Korean system language shows the kor text; every other language falls back to eng.
            txt_dialog.text = Application.systemLanguage == SystemLanguage.Korean ? dialog[index].kor : dialog[index].eng;
            cor_next = StartCoroutine(Cor_Next());
        }
        else
        {
            win_dialog.SetActive(false);
            // The callback is cleared before it is called, so a callback that starts a new dialog
            // keeps its own new callback.
            UnityAction action = end_action;
            end_action = null;
            action();
        }
    }

    IEnumerator Cor_Next()
    {
        yield return new WaitForSeconds(next_time);
        // Cleared first so that Show_Line finds no timer to stop and only starts the next one.
        cor_next = null;
        Next_Dialog();
    }
}
