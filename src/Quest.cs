/*
 * Tracks one quest slot: its quest type, reward type and progress, mirrored into PlayerPrefs under
 * per-slot keys, plus the slot's UI. The keys, qt, rt and goal_origin are filled in from outside
 * before Setting runs; Setting picks the icons and reward text, and Refresh draws the gauge and
 * count. Each assignment to goal persists it and, while the quest is uncleared, redraws progress
 * and reveals the reward button and alert once goal reaches goal_origin. Get_Reward pays out by
 * reward type through gm.mm.GetItemMessage and then marks the quest cleared.
 */
using UnityEngine.UI;
using UnityEngine;

public class Quest : MonoBehaviour
{
    public GameManager gm;

    /// <summary>
    /// Backing field for clear_state; the property setter also updates the UI and persists the
    /// flag.
    /// </summary>
    [SerializeField]
    private bool _clear_state;
    public Quest_Type qt;
    public Reward_Type rt;
    public int reward_type_num;

    /// <summary>
    /// Current progress count; it can go past goal_origin because the counters keep incrementing.
    /// </summary>
    [SerializeField]
    private int _goal;
    /// <summary>
    /// Target count, set from data_goal by quest type.
    /// </summary>
    public int goal_origin;

    public string clear_state_savename;
    public string type_savename;
    public string goal_savename;
    public string reward_savename;
    public string reward_num_savename;

    public Image img_icon;
    public Image img_reward;
    public Image img_gauge;
    public Text txt_name;
    public Text txt_info;
    public Text txt_count;
    public Text txt_reward;
    public GameObject btn_reward;
    public GameObject img_clear;
    public GameObject obj_base;
    
    /// <summary>
    /// Setting true hides the body and reward button and shows the clear mark; setting false shows
    /// the body and hides the mark but leaves btn_reward as it was, so callers must hide it
    /// themselves.
    /// </summary>
    public bool clear_state
    {
        get
        {
            return _clear_state;
        }
        
        set
        {
            _clear_state = value;
            if (_clear_state)
            {
                obj_base.SetActive(false);
                btn_reward.SetActive(false);
                img_clear.SetActive(true);
                PlayerPrefs.SetInt(clear_state_savename, 1);
            }
            else
            {
                obj_base.SetActive(true);
                img_clear.SetActive(false);
                PlayerPrefs.SetInt(clear_state_savename, 0);
            }
        }
    }

    /// <summary>
    /// Every increment from the counter methods passes through this setter, so progress is saved at
    /// once.
    /// </summary>
    public int goal
    {
        get
        {
            return _goal;
        }
        
        set
        {
            _goal = value;
            PlayerPrefs.SetInt(goal_savename, goal);

            // A cleared quest keeps counting and saving but no longer updates its display or
            // alert.
            if(clear_state == false)
            {
                Refresh();
                // Example: goal_origin 10, the tenth increment makes goal 10 and shows the reward
                // button.
                if(goal >= goal_origin)
                {
                    btn_reward.SetActive(true);
                    if (gm.qc.obj_alert.activeSelf == false)
                        gm.qc.obj_alert.SetActive(true);
                }
            }
        }
    }

    public void Setting()
    {
        // 이미지 설정.
        img_icon.sprite = Resources.Load<Sprite>("Icon/quest_" + ((int)qt));
        txt_info.text = gm.qc.data_name[((int)qt)];

        //보상 설정
        txt_reward.text = string.Format("x{0:N0} {1}", gm.qc.data_reward[(int)rt], gm.lm.reward);
        switch(rt)
        {
            case Reward_Type.ruby:
                img_reward.sprite = Resources.Load<Sprite>("Icon/ruby");
                break;

            case Reward_Type.sp:
                img_reward.sprite = Resources.Load<Sprite>("Icon/stage_point");
                break;

            case Reward_Type.exp:
                img_reward.sprite = Resources.Load<Sprite>("Icon/rp");
                // The exp reward has no fixed amount; it shows the abridged current_reward_rp
                // instead, so this text is only current after Count_Reward_Rp has run.
                txt_reward.text = gm.bigIntStringfier.ConverToAbridgedStr(gm.qc.current_reward_rp);
                break;

            case Reward_Type.us:
                img_reward.sprite = Resources.Load<Sprite>("Icon/ultimate_stone");
                break;

            case Reward_Type.melee_helper_piece:
                img_reward.sprite = Resources.Load<Sprite>("Icon/melee_helper" + reward_type_num);
                break;

            case Reward_Type.range_helper_piece:
                img_reward.sprite = Resources.Load<Sprite>("Icon/range_helper" + reward_type_num);
                break;

            case Reward_Type.elemental:
                // Only 0, 1 and 2 have icons; any other value leaves the previous sprite.
                switch(reward_type_num)
                {
                    case 0:
                        img_reward.sprite = Resources.Load<Sprite>("Icon/fire_element");
                        break;

                    case 1:
                        img_reward.sprite = Resources.Load<Sprite>("Icon/water_element");
                        break;

                    case 2:
                        img_reward.sprite = Resources.Load<Sprite>("Icon/earth_element");
                        break;
                }
                break;
        }

        // 게이지
        Refresh();
    }

    public void Refresh()
    {
        // Example: goal 3 and goal_origin 10 give a fill of 0.3 and the text 3 / 10.
        img_gauge.fillAmount = (float)goal / goal_origin;
        txt_count.text = string.Format("{0:N0} / {1:N0}", goal, goal_origin);
    }

    public void Get_Reward()
    {
        // Both checks guard against paying twice or paying before the target is met.
        if (clear_state == false)
        {
            if(goal >= goal_origin)
            {
                // The amount is looked up by reward type, so every quest with the same reward type
                // pays the same amount.
                int reward = GameManager.instance.qc.data_reward[(int)rt];
                switch(rt)
                {
                    case Reward_Type.ruby:
                        gm.mm.GetItemMessage(Resourse_Type.ruby, reward, 0);
                        break;

                    case Reward_Type.sp:
                        gm.mm.GetItemMessage(Resourse_Type.stage_point, reward, 0);
                        break;

                    case Reward_Type.exp:
                        // The rp reward is recomputed just before paying, so the payout matches
                        // current progress rather than the value last shown.
                        gm.qc.Count_Reward_Rp();
                        gm.mm.GetItemMessage(Resourse_Type.rp, gm.qc.current_reward_rp, 0);
                        break;

                    case Reward_Type.us:
                        gm.mm.GetItemMessage(Resourse_Type.ultimate_stone, reward, 0);
                        break;

                    case Reward_Type.melee_helper_piece:
                        gm.mm.GetItemMessage(Resourse_Type.melee_helper, reward, reward_type_num);
                        break;

                    case Reward_Type.range_helper_piece:
                        gm.mm.GetItemMessage(Resourse_Type.range_helper, reward, reward_type_num);
                        break;

                    case Reward_Type.elemental:
                        switch (reward_type_num)
                        {
                            case 0:
                                gm.mm.GetItemMessage(Resourse_Type.fire_element, reward, 0);
                                break;

                            case 1:
                                gm.mm.GetItemMessage(Resourse_Type.water_element, reward, 0);
                                break;

                            case 2:
                                gm.mm.GetItemMessage(Resourse_Type.earth_element, reward, 0);
                                // An elemental reward_type_num outside 0 to 2 pays nothing, yet
                                // the quest is still marked cleared below.
                                break;
                        }
                        break;
                }

                gm.info.total_quest_clear++;
                gm.daily_quest.count[(int)daily_quest.quest_clear]++;
                gm.Play_SoundEff("Cash");
                // Setting this last persists the cleared flag and hides the slot only after the
                // reward has been handed out.
                clear_state = true;
                // The alert is rechecked, because other slots may still have rewards waiting.
                gm.qc.Refresh_Alert_State();
            }
        }
    }
}
