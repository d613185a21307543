/*
 * Replays one effect object picked by casting EWorldEffectType to an index into effect. It either
 * places the effect at an offset from the player or sets its local position for UI use.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EWorldEffectType
{
    CriticalEffect = 0,
    EpicGoldEffect = 1,
    Count,
    None = Count,
}

public class WorldEffect : MonoBehaviour
{
    public static WorldEffect instace;
    public GameObject[] effect;
    public List<Animator> uiAnimators = new List<Animator>();
    private void Awake()
    {
        instace = this;
    }

    public void ActiveWorldEffect(EWorldEffectType type, Vector3 position, float size)
    {
        // Switching the object off and then on restarts it even when it is already active, so
        // repeated calls replay the effect.
        effect[(int)type].SetActive(false);
        effect[(int)type].SetActive(true);

        // Scales this whole object, not just the chosen effect, before the effect is placed.
        transform.localScale = size * Vector3.one;
        Vector3 pos = Player.instace.transform.position;
        // z is set to 0, and position acts as an offset: a player at (3,1) with an offset of (0,2)
        // gives (3,3).
        effect[(int)type].transform.position = new Vector3(pos.x + position.x, pos.y + position.y);
    }

    public void ActiveUiEffect(EWorldEffectType type, Vector3 position, float size = 1f)
    {
        effect[(int)type].SetActive(false);
        effect[(int)type].SetActive(true);
        effect[(int)type].transform.localPosition = position;
        transform.localScale = size * Vector3.one;
    }
}
