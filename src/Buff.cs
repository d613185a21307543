/*
 * A timed attack buff. Active turns it on for time_origin seconds, and Update counts it down by
 * frame time. Turning on and running out both make GameManager recount the attack power.
 */
using UnityEngine;

/// <summary>The power-up buff: while on, the attack is raised by power_percent.</summary>
public class Buff : MonoBehaviour
{
    public bool is_on;
    public float time_left;
    public float time_origin = 30f;
    public int power_percent = 100;

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    public void Active()
    {
        is_on = true;
        // Calling Active again while the buff is on restarts the full time rather than adding to
        // what is left.
        time_left = time_origin;
        gm.Count_Attack_Power();
    }

    void Update()
    {
        if (is_on)
        {
            time_left -= Time.deltaTime;
            if (time_left <= 0f)
            {
                // Clamped to zero so that a frame which overshoots leaves no negative time left.
                time_left = 0f;
                is_on = false;
                gm.Count_Attack_Power();
            }
        }
    }
}
