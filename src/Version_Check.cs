/*
 * Compares the app's version with one fetched from a web endpoint and freezes play behind an
 * update window when the server's version is newer. The check runs from Start and from
 * CheckVersion, and only in field game mode. CorGetVersionLoop repeats the check every hour.
 * GoToAppStore opens the store page for the platform and then quits, while Exit just quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using UnityEngine.UI;

[System.Serializable]
public class status
{
    public string key;
    public string value;
}
public class Version_Check : MonoBehaviour
{
	public GameObject win_version;
	private System.Version current_ver;
    private System.Version local_ver;

    GameManager gm;

    public static Version_Check instance;

    void Start()
    {
        gm = GameManager.instance;
        instance = this;
		// 메인 모드에서 버전체크.
        if(gm.sm.gt == SpawnManager.game_type.field)
		    StartCoroutine(Cor_Get_Version());
		
    }  


    public void CheckVersion()
    {
        if (gm.sm.gt == SpawnManager.game_type.field)
            StartCoroutine(Cor_Get_Version());
    }


    IEnumerator Cor_Get_Version()
    {
        string uri = "https://version.game-api.example/api/current_version?";

        // Every platform other than iOS reports itself as android.
        if (Application.platform == RuntimePlatform.Android)
            uri += "agent=android";
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
            uri += "agent=ios";
        else
            uri += "agent=android";

        UnityWebRequest www = UnityWebRequest.Get(uri);
        yield return www.Send();
        // On a network or HTTP error nothing happens, so play continues unchecked.
        if (www.isNetworkError || www.isHttpError)
        {
        }
        else
        {

            string myBody = www.downloadHandler.text;
            Debug.Log(myBody);

            // The reply must hold a "version" field; a string that System.Version can't parse
            // throws, which ends the coroutine before anything is blocked.
            JsonData player = JsonMapper.ToObject(myBody);

            current_ver = new System.Version(player["version"].ToString());
            Debug.Log(current_ver);
            // Versions compare part by part, so "1.10" ranks above "1.9" and "1.0.1" above "1.0".
            local_ver = new System.Version(Application.version);

            // Only a newer server version blocks play; equal or older leaves play untouched.
            if (local_ver < current_ver)
            {
                // 정상 터치 안되게.
                Player.instace.ps = player_state.stop;
                // A time scale of 0 halts scaled time, which is why the hourly loop waits in real
                // time.
                Time.timeScale = 0;

                win_version.SetActive(true);
            }
        }  
	}


    IEnumerator CorGetVersionLoop()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(3600);
            CheckVersion();
        }
    }

    public void GoToAppStore()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                break;
            case RuntimePlatform.IPhonePlayer:
                // On iOS, only a Korean system language gets the Korean store page; every other
                // language gets the US page.
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Korean:
                        Application.OpenURL("https://itunes.apple.com/kr/app/example-game/id0000000000");
                        break;
                    default:
                        Application.OpenURL("https://itunes.apple.com/us/app/example-game/id0000000000");
                        break;
                }
                break;
            default:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                break;
        }

        // The app quits as soon as the store link has been opened.
        NativeUtility.instance.QuitApp();
    }

    public void Exit()
    {
        NativeUtility.instance.QuitApp();
    }
}
