using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the two monsters the player meets in turn. A boss in the field has a time limit: when it
/// runs out, the boss leaves and the stage turns to training (SpawnManager.spawn_loop).
/// </summary>
public class Monster : MonoBehaviour
{
    public BigInteger hp = new BigInteger(0);
    public BigInteger hp_origin = new BigInteger(0);
    public BigInteger drop_soul = new BigInteger(0);

    public int lv;
    public string mob_name;
    public bool god;
    public bool is_boss;
    public bool named;

    public SpriteRenderer img;
    public Animator m_ani;
    public GameObject obj_monster_info;
    public Text txt_name;
    public Text txt_boss_time;

    public float boss_time;
    private bool boss_timer_on;

    private GameManager gm
    {
        get { return GameManager.instance; }
    }

    /// <summary>Hides the look only: a keeper attached under img stays visible.</summary>
    public void Hide()
    {
        img.color = new Color(1f, 1f, 1f, 0f);
    }

    public void Show()
    {
        img.color = Color.white;
    }

    public void Start_Boss_Timer()
    {
        boss_time = gm.boss_time_origin + gm.arti_bosstime.total;
        boss_timer_on = true;
        txt_boss_time.gameObject.SetActive(true);
        txt_boss_time.text = string.Format("{0:N0}", Mathf.CeilToInt(boss_time));
    }

    public void Stop_Boss_Timer()
    {
        boss_timer_on = false;
        txt_boss_time.gameObject.SetActive(false);
    }

    /// <summary>Clears what a boss spawn left on this monster, before it is spawned again.</summary>
    public void Reset_State()
    {
        Stop_Boss_Timer();
        is_boss = false;
        named = false;
    }

    void Update()
    {
        if (boss_timer_on)
        {
            boss_time -= Time.deltaTime;
            txt_boss_time.text = string.Format("{0:N0}", Mathf.CeilToInt(Mathf.Max(boss_time, 0f)));

            if (boss_time <= 0f)
            {
                Boss_Fail();
            }
        }
    }

    /// <summary>
    /// The boss was not killed in time: the stage stays, training starts (the call-boss button
    /// brings the boss back) and this monster comes back as a normal one.
    /// </summary>
    void Boss_Fail()
    {
        if (gm.sm.keeper.IsActive)
        {
            gm.sm.keeper.Hide();
            Show();
        }
        Reset_State();

        gm.sm.spawn_loop = true;
        gm.sm.mob = this;
        gm.sm.Refresh();
    }
}
