using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

/// <summary>
/// Downloads the stage ranking from the game server:
/// {"my_rank": n, "rankers": [{"rank_num", "rank_score", "ranker_name", "rankger_costume"}, ...]}.
/// </summary>
public class RankManager : MonoBehaviour
{
    public List<Ranker> rankers = new List<Ranker>();
    public int curMyRankNum;
    public bool IsDownloadedRankData;

    private bool is_downloading;

    public void DownloadRankData()
    {
        if (!is_downloading)
        {
            StartCoroutine(Cor_Download_Rank_Data());
        }
    }

    IEnumerator Cor_Download_Rank_Data()
    {
        is_downloading = true;

        UnityWebRequest www = UnityWebRequest.Get("https://game-server.example/api/rank?id=" + PlayerPrefs.GetString("id"));
        yield return www.Send();

        is_downloading = false;

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("rank download failed");
            yield break;
        }

        JsonData data = JsonMapper.ToObject(www.downloadHandler.text);
        JsonData list = data["rankers"];

        rankers.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            Ranker r = new Ranker();
            r.rank_num = (int)list[i]["rank_num"];
            r.rank_score = (int)list[i]["rank_score"];
            r.ranker_name = list[i]["ranker_name"].ToString();
            r.rankger_costume = list[i]["rankger_costume"].ToString();
            rankers.Add(r);
        }
        rankers.Sort((a, b) => a.rank_num.CompareTo(b.rank_num));

        curMyRankNum = (int)data["my_rank"];
        // An empty list is no rank data: no keeper is made from it.
        IsDownloadedRankData = rankers.Count > 0;
    }

    /// <summary>
    /// The ranker whose score is the lowest at or above the stage, or null when nobody is there.
    /// </summary>
    public Ranker GetJustHigherRanker(int stage)
    {
        Ranker result = null;
        foreach (Ranker r in rankers)
        {
            if (r.rank_score >= stage && (result == null || r.rank_score < result.rank_score))
            {
                result = r;
            }
        }
        return result;
    }

    public Ranker GetRandomRanker()
    {
        return rankers[Random.Range(0, rankers.Count)];
    }
}
