/*
 * Serializable record holding a rank number, score, name and costume string.
 */
using UnityEngine;

[System.Serializable]
public class Ranker
{
    public int rank_num;
    public int rank_score;
    public string ranker_name;
    public string rankger_costume;
}
