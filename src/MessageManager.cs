using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Keiwando.BigInteger;

/// <summary>
/// The game's message windows: buy/use confirmation, item message, short popup, chat bubble and
/// portrait. GetItemMessage also pays the item it shows.
/// </summary>
public class MessageManager : MonoBehaviour
{
    // buy / use confirmation
    public GameObject win_buy_message;
    public Text txt_buy_type;
    public Image img_buy_item;
    public Text txt_buy_info;
    public Image img_buy_cost;
    public Text txt_buy_cost;
    UnityAction buy_action;

    // item message
    public GameObject win_message;
    public Image img_message;
    public Text txt_message;

    // short popup
    public GameObject obj_pop_message;
    public Text txt_pop_message;
    public float pop_message_time = 2f;
    Coroutine cor_pop_message;

    // chat bubble over the player
    public GameObject obj_chat_bubble;
    public Text txt_chat_bubble;
    public float chat_bubble_time = 1.5f;
    Coroutine cor_chat_bubble;

    // portrait
    public GameObject win_portrait;
    public Image img_portrait;

    // sleep screen
    public Text txt_sleep_stage;

    public GameObject win_rebirth;
    public GameObject win_sword;

    private GameManager gm { get { return GameManager.instance; } }

    /// <summary>
    /// Opens the confirmation: item_icon and cost_icon are icon names under "Icon/", info is the
    /// text, cost the price (shown for a buy). confirm runs when the player confirms.
    /// </summary>
    public void Open_Buy_Message(buy_message_type type, string item_icon, string info, string cost_icon, int cost, UnityAction confirm)
    {
        buy_action = confirm;

        img_buy_item.sprite = Resources.Load<Sprite>("Icon/" + item_icon);
        img_buy_cost.sprite = Resources.Load<Sprite>("Icon/" + cost_icon);
        txt_buy_info.text = info;
        switch (type)
        {
            case buy_message_type.buy:
                txt_buy_type.text = "구매";
                txt_buy_cost.text = string.Format("{0:N0}", cost);
                break;
            case buy_message_type.use:
                txt_buy_type.text = "사용";
                txt_buy_cost.text = string.Empty;
                break;
        }
        win_buy_message.SetActive(true);
    }

    /// <summary>Confirm button: runs the stored action, then closes.</summary>
    public void Confirm_Buy_Message()
    {
        UnityAction action = buy_action;
        if (action != null)
            action.Invoke();
        Close_Buy_Message();
    }

    /// <summary>Cancel button, and gm.Close_Buy_Message.</summary>
    public void Close_Buy_Message()
    {
        buy_action = null;
        win_buy_message.SetActive(false);
    }

    /// <summary>Shows the item message window with an icon (a Resources path) after delay seconds.</summary>
    public void Get_Message(float delay, string icon_path, string text)
    {
        StartCoroutine(Cor_Get_Message(delay, icon_path, text));
    }

    IEnumerator Cor_Get_Message(float delay, string icon_path, string text)
    {
        if (delay > 0)
            yield return new WaitForSecondsRealtime(delay);

        img_message.sprite = Resources.Load<Sprite>(icon_path);
        txt_message.text = text;
        win_message.SetActive(true);
    }

    public void Pop_Message(string text)
    {
        if (cor_pop_message != null)
            StopCoroutine(cor_pop_message);
        cor_pop_message = StartCoroutine(Cor_Show_For(obj_pop_message, txt_pop_message, text, pop_message_time));
    }

    public void Pop_Chat_Bubble(string text)
    {
        if (cor_chat_bubble != null)
            StopCoroutine(cor_chat_bubble);
        cor_chat_bubble = StartCoroutine(Cor_Show_For(obj_chat_bubble, txt_chat_bubble, text, chat_bubble_time));
    }

    IEnumerator Cor_Show_For(GameObject obj, Text txt, string text, float time)
    {
        txt.text = text;
        obj.SetActive(true);
        yield return new WaitForSecondsRealtime(time);
        obj.SetActive(false);
    }

    public void Open_Portrait(string path)
    {
        img_portrait.sprite = Resources.Load<Sprite>(path);
        win_portrait.SetActive(true);
    }

    /// <summary>The sleep (screen saver) window shows the current stage.</summary>
    public void Refresh_Sleep_Stage()
    {
        txt_sleep_stage.text = string.Format("{0} {1}", gm.lm.stage, gm.sm.monster_lv);
    }

    /// <summary>
    /// Pays amount of type into the value the game reads and shows it. sub is the helper index for
    /// helper pieces.
    /// </summary>
    public void GetItemMessage(Resourse_Type type, BigInteger amount, int sub)
    {
        string icon_path = "Icon/" + type;
        switch (type)
        {
            case Resourse_Type.ruby:
                gm.ruby += ToInt(amount);
                break;
            case Resourse_Type.stage_point:
                gm.stage_point_mgr.stage_point += ToInt(amount);
                break;
            case Resourse_Type.rp:
                gm.rm.rp += amount;
                break;
            case Resourse_Type.ultimate_stone:
                gm.ultimate_stone += ToInt(amount);
                break;
            case Resourse_Type.melee_helper:
                gm.melee_helper_mgr.helper[sub].piece += ToInt(amount);
                icon_path = "Icon/melee_helper" + sub;
                break;
            case Resourse_Type.range_helper:
                gm.range_helper_mgr.helper[sub].piece += ToInt(amount);
                icon_path = "Icon/range_helper" + sub;
                break;
            case Resourse_Type.fire_element:
                gm.pm.fire_element += ToInt(amount);
                break;
            case Resourse_Type.water_element:
                gm.pm.water_element += ToInt(amount);
                break;
            case Resourse_Type.earth_element:
                gm.pm.earth_element += ToInt(amount);
                break;
            case Resourse_Type.soul:
                gm.soul += amount;
                break;
            case Resourse_Type.exp:
                gm.exp += ToInt(amount);
                break;
            case Resourse_Type.epicSwordShard:
                EpicSwordManager.instance.AddShard(ToInt(amount));
                break;
        }

        Get_Message(0f, icon_path, "+ " + gm.bigIntStringfier.ConverToAbridgedStr(amount));
    }

    static int ToInt(BigInteger amount)
    {
        return int.Parse(amount.ToString());
    }
}
