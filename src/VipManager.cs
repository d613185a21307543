/*
 * Only caches the GameManager instance when it wakes.
 */
using UnityEngine;


public class VipManager : MonoBehaviour {
    private GameManager gm;

    private void Awake()
    {
        gm = GameManager.instance;
    }
}
