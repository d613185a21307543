using UnityEngine;

/// <summary>
/// Today's play counters, indexed by daily_quest.
/// </summary>
public class DailyQuest : MonoBehaviour
{
    public int[] count = new int[10];
}
