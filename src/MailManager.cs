using UnityEngine;

/// <summary>
/// The ad mail: it can be taken once ad_timer has run out, and then the timer starts again.
/// InfoManager saves the timer on pause and quit.
/// </summary>
public class MailManager : MonoBehaviour
{
    public float ad_timer;
    public string ad_timer_savename = "ad_timer";
    public float ad_time_origin = 1800f;

    private GameManager gm { get { return GameManager.instance; } }

    void Awake()
    {
        ad_timer = PlayerPrefs.GetFloat(ad_timer_savename);
    }

    void Update()
    {
        if (ad_timer > 0)
        {
            ad_timer = Mathf.Max(0, ad_timer - Time.unscaledDeltaTime);
        }
    }

    /// <summary>
    /// The mail button: counts the mail received, and the bot check pays its reward.
    /// </summary>
    public void Get_Mail()
    {
        if (ad_timer <= 0)
        {
            ad_timer = ad_time_origin;
            gm.info.total_mail++;
            PlayerPrefs.SetInt("total_mail", gm.info.total_mail);
            gm.info.info_total_mail.text = string.Format("{0:N0}", gm.info.total_mail);
            gm.qc.Add_Got_Mail_Count();
            gm.bc.Open_BotChecker(BotCheckerType.mail);
        }
    }
}
