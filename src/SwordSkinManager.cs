using UnityEngine;

/// <summary>
/// gm.skm, the sword's side of the skin upgrades: the sword track raises attack power, so its
/// Refresh counts attack again.
/// </summary>
public class SwordSkinManager : MonoBehaviour
{
    public void Refresh()
    {
        GameManager.instance.Count_Attack_Power();
    }
}
