using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the bot checker window: what the check is for, its rewards and its saved counters.
/// </summary>
public class BotChecker : MonoBehaviour
{
    public GameManager gm;

    public BotCheckerType bt;

    public GameObject win_bot_checker;
    public GameObject btn_close;
    public Text txt_guide_info;

    // 보상 (BotChecker_Avatar.Awake에서 설정)
    public int rebirth_reward;
    public int ruby_fly_reward;
    public int mail_reward;
    // 환생 보상은 현재 스테이지가 최고 스테이지의 이 비율 이상일 때만
    public readonly float EXTRA_REWARD_CUTLINE = 0.8f;

    public int clear_count;
    public string clear_count_savename = "bot_checker_clear_count";
    public string fail_count_savename = "bot_checker_fail_count";
    public int current_fail_count;

    public float clear_speed;
    public string clear_speed_savename = "bot_checker_clear_speed";
    public float current_clear_speed;

    /// <summary>
    /// Counts the real seconds the window stays open into current_clear_speed.
    /// </summary>
    public IEnumerator Cor_Clear_Speed_Checker()
    {
        while (win_bot_checker.activeSelf)
        {
            yield return new WaitForSecondsRealtime(1f);
            current_clear_speed++;
        }
    }
}
