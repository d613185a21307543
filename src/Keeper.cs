/*
 * Controls a keeper character made of an avatar body and a speech-bubble window. The constructor
 * builds the body through Avatar and hides it. Renew stores the keeper's name, costume and stage
 * and reapplies the costume. Show activates the body at the scene root and starts the
 * SpawnManager's chat loop, keeping the coroutine handle in sm.Cor_Keeper_Chat so Hide can stop it
 * and close the bubble. The random chat properties each return one dialog line, picked at random
 * and passed through GameManager's language lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Keeper
{
    public string NickName;
    public string CurCostumeString;
    public string CurHighestStage;

    public GameObject BodyObject;
    GameObject Chat_Object;
    Text Chat_Text;

    Avatar avatar;

    readonly float CHAT_DISPLAY_DELAY = 3.5f;

    public Keeper(GameObject window_keeper_chat)
    {
        // This must be assigned before Hide runs at the end of the constructor, because Hide reads
        // sm.Cor_Keeper_Chat.
        sm = GameManager.instance.sm;
        avatar = new Avatar(out this.BodyObject, 5);
        this.Chat_Object = window_keeper_chat;
        this.Chat_Text = Chat_Object.GetComponentInChildren<Text>();
        Hide();
    }

    public string appearRandomChat
    {
        get
        {
            // Random.Range with ints excludes the upper bound, so with 5 dialog lines the index
            // runs from 0 to 4.
            int randomIndex = Random.Range(0, GameManager.instance.ep.ld_keeperAppearDialog.Count);
            return GameManager.instance.LanguageChanger_v2(GameManager.instance.ep.ld_keeperAppearDialog, randomIndex);
        }
    }

    public string repeatRandomChat
    {
        get
        {
            int randomIndex = Random.Range(0, GameManager.instance.ep.ld_keeperRepeatDialog.Count);
            return GameManager.instance.LanguageChanger_v2(GameManager.instance.ep.ld_keeperRepeatDialog, randomIndex);
        }
    }

    public void Renew(string nickName, string costume, string stage)
    {
        this.NickName = nickName;
        this.CurCostumeString = costume;
        this.CurHighestStage = stage;
        ChangeLook(CurCostumeString);
    }
    public void Hide()
    {
        this.BodyObject.SetActive(false);

        // The bubble is closed only when a chat loop is running, so a bubble opened through Chat
        // without Show stays visible after Hide.
        if(sm.Cor_Keeper_Chat != null)
        {
            Chat_Object.SetActive(false);

            sm.StopCoroutine(sm.Cor_Keeper_Chat);
            sm.Cor_Keeper_Chat = null;
        }
    }

    public void Show()
    {   
        this.BodyObject.SetActive(true);
        // Passing null moves the body to the scene root, so Attach's scale of 0.2591 and height of
        // 0.109 then apply in world space.
        Attach(null);
        sm.Cor_Keeper_Chat = sm.StartCoroutine(sm.Loop_Keeper_Chat());
    }
    public void SetPosition(Vector3 targetPosition)
    {
        this.BodyObject.transform.position = targetPosition;
    }
    public string InfoString
    {
        get
        {
            return $"{NickName}";
        }
    }
    public bool IsActive
    {
        get
        {
            return this.BodyObject.activeSelf;
        }
    }

    public void Attach(Transform transform)
    {
        this.BodyObject.transform.SetParent(transform);
        this.BodyObject.transform.localScale = Vector3.one * 0.2591f;
        this.BodyObject.transform.localPosition = new Vector3(0, 0.109f, 0);
    }
    public void PlayHitAnimation()
    {
        avatar.GetPvpAvatar().AnimController.PlayMotion(EPlayerMotionType.Hit);
    }

    public void PlayStandAnimation()
    {
        // Stand plays only while the PvP avatar object is active, whereas PlayHitAnimation plays
        // Hit without this check.
        if (avatar.GetPvpAvatar().gameObject.activeSelf)
        {
            avatar.GetPvpAvatar().AnimController.PlayMotion(EPlayerMotionType.Stand);
        }
    }

    void ChangeLook(string costumeString)
    {
        avatar.ChangeCostume(costumeString);
    }

    public void Chat(string content)
    {
        Chat_Object.SetActive(true);
        Chat_Text.text = content;
    }

    SpawnManager sm;

    public void SetColor(Color color)
    {
        SetColor_Recursively(this.BodyObject, color);
    }

    void SetColor_Recursively(GameObject obj, Color color)
    {
        // Objects named exactly "Hand" keep their color, but the loop below still visits their
        // children.
        if (obj.GetComponent<SpriteRenderer>() != null && !obj.name.Equals("Hand"))
        {
            obj.GetComponent<SpriteRenderer>().color = color;
        }
        // The recursion walks depth-first over every descendant of the body.
        int childCount = obj.transform.childCount;
        if (childCount > 0)
        {
            for (int i =0;i< childCount;i++)
            {
                SetColor_Recursively(obj.transform.GetChild(i).gameObject, color);

            }
        }
    }
}
