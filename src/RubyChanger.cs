/*
 * Asks the server how many rubies the saved player id is owed or owes, and settles that amount.
 * Start_Check runs Check_Ruby_Change. For a positive amount it shows the claim button. For a
 * negative amount the player can cover, it goes straight to Cor_Get_Ruby_Change. Get_Ruby_Change
 * is the button's path into that same coroutine. The coroutine applies the amount returned by its
 * own request, not the one from the check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;

public class RubyChanger : MonoBehaviour
{
    public int ruby = 0;
    public GameObject btn_get_ruby;
    public GameObject win_get_ruby;
    public Text txt_ruby;

    public string str_get_ruby;

    GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs only when a player id is saved and the game type is field; otherwise no request is
    /// sent and the claim button keeps its current state.
    /// </summary>
    public void Start_Check()
    {
        if (PlayerPrefs.HasKey("id") && gm.sm.gt == SpawnManager.game_type.field)
        {
            StartCoroutine(Check_Ruby_Change());
        }
    }

    public void Open_Window()
    {
        win_get_ruby.SetActive(true);
        gm.Play_SoundEff("click");
    }

    IEnumerator Check_Ruby_Change()
    {
        UnityWebRequest www = UnityWebRequest.Get("https://game-server.example/api/ruby/" + PlayerPrefs.GetString("id"));
        yield return www.Send();

        if (www.isNetworkError || www.isHttpError)
        {
            // A failed check hides the claim button, so nothing can be claimed until a later check
            // succeeds.
            btn_get_ruby.SetActive(false);
            yield break;
        }
        else
        {
            JsonData data = JsonMapper.ToObject(www.downloadHandler.text);
            ruby = (int)data["ruby_change"];
            
            if (ruby > 0)
            {
                btn_get_ruby.SetActive(true);
                // N0 adds group separators, so 1500 shows as 1,500.
                txt_ruby.text = string.Format("{0:N0}", ruby);
            }
            
            // Example: a change of -30 with 100 rubies held passes (100 >= 30) and is collected at
            // once; with 20 held, nothing happens.
            if (ruby < 0 && gm.ruby >= -1 * ruby)
            {
                StartCoroutine(Cor_Get_Ruby_Change());
            }
        }
    }

    public void Get_Ruby_Change()
    {
        win_get_ruby.SetActive(false);
        btn_get_ruby.SetActive(false);

        gm.daily_check.icon_loading.SetActive(true);

        StartCoroutine(Cor_Get_Ruby_Change());
    }

    IEnumerator Cor_Get_Ruby_Change()
    {
        UnityWebRequest www = UnityWebRequest.Get("https://game-server.example/api/ruby_change/" + PlayerPrefs.GetString("id"));
        yield return www.Send();

        // Hidden after every answer, also on the automatic negative path from Check_Ruby_Change,
        // which never showed it.
        gm.daily_check.icon_loading.SetActive(false);

        if (www.isNetworkError || www.isHttpError)
        {
            gm.mm.Pop_Message(gm.lm.server_connect_fail);
            yield break;
        }
        else
        {
            JsonData data = JsonMapper.ToObject(www.downloadHandler.text);
            ruby = (int)data["ruby_change"];

            if (ruby > 0)
            {
                // ruby_check is off while the total, last_ruby and gap_ruby are rewritten
                // together, and is switched back on afterwards.
                gm.ruby_check = false;
                gm.ruby += ruby;
                gm.last_ruby = gm.ruby;
                gm.gap_ruby = 0;
                gm.ruby_check = true;
                gm.mm.Get_Message(0f, "Icon/ruby", string.Format("+ {0}", ruby));

                gm.Play_SoundEff("Cash");
            }
            else if (ruby == 0)
            {
                gm.mm.Get_Message(0f, "Icon/loading_arrow", gm.lm.already_receieved);
            }
            else if (ruby < 0)
            {
                gm.ruby += ruby;
                gm.mm.Pop_Message(-1*ruby+" 루비를 회수했습니다");
            }
        }
    }
}
