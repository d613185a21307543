using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Asks the game server for the user's ban state (a User_Data record); a banned user ("ban" in ban_state)
/// gets the ban window and play stops. An unreachable server leaves play running.
/// </summary>
public class ServerManager : MonoBehaviour
{
    public GameObject win_ban;

    public void Ban_Check()
    {
        StartCoroutine(Cor_Ban_Check());
    }

    IEnumerator Cor_Ban_Check()
    {
        UnityWebRequest www = UnityWebRequest.Get("https://game-server.example/api/v1/users/" + PlayerPrefs.GetString("id") + "/ban_check");
        yield return www.Send();

        if (www.isNetworkError || www.isHttpError)
        {
            yield break;
        }

        User_Data user = JsonUtility.FromJson<User_Data>(www.downloadHandler.text);
        if (user.ban_state == "ban")
        {
            Debug.Log("banned user: " + PlayerPrefs.GetString("id"));
            Player.instace.ps = player_state.stop;
            Time.timeScale = 0;
            win_ban.SetActive(true);
        }
    }
}
