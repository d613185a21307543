/*
 * Runs a picture-matching check. A faded example avatar paces left and right in a random costume,
 * and the player must pick the choice avatar wearing the same costume. Open_BotChecker stores the
 * check type in bt, then Setting and Refresh dress the example and every choice and restart the
 * walk and fade coroutines. OnClickSelection only marks a choice; OnClickOK grades it in
 * Get_Reward. A right pick pays the reward for bt and closes the check. A wrong pick deals a fresh
 * puzzle and shows a countdown that grows tenfold with each miss in a row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BotChecker_Avatar : BotChecker
{
    bool isInit = false;
    GameObject baseObject;

    public RectTransform[] SelectionRects;
    public Transform SelectionParentRect;
    public RectTransform ExampleRect;

    Coroutine CorExampleMove = null;
    IEnumerator CorAnswerMove = null;
    IEnumerator CorAnswerAlpha = null;
    Avatar[] SelectionAvatars;
    Avatar ExampleAvatar;
    bool isActive;

    public int SelectedNumber = 0;
    int AnswerNumber;

    [HideInInspector]
    int _fail_count;
    /// <summary>
    /// The setter clamps to 0..999999999, so negative values become 0. Awake loads into _fail_count
    /// directly, so a loaded value skips the clamp.
    /// </summary>
    public int fail_count
    {
        set { _fail_count = Mathf.Clamp(value, 0, 999999999); }
        get { return _fail_count; }
    }

    /// <summary>
    /// Counts wrong picks in a row since the last right one; it is the exponent of the failure
    /// delay and goes back to 0 on a right pick.
    /// </summary>
    public int HighestFailCount;
    bool isSelected = false;

    public GameObject DelayPanel;
    /// <summary>
    /// Remembers the head, body and sword rolled by Create, so CreateOther can make decoys that
    /// differ from the example; Create must run before CreateOther.
    /// </summary>
    RandomCostumeStringMaker randomCosutmeMaker = new RandomCostumeStringMaker();

    public string HIGHEST_FAIL_COUNT_SAVENAME = "highest_botcheck_fial_count";
    /// <summary>
    /// Sets the reward sizes for each check type and loads the saved counters, then builds the
    /// choice buttons through Init.
    /// </summary>
    void Awake()
    {
        gm = GameManager.instance;
        {
            rebirth_reward = 5;
            ruby_fly_reward = 15;
            mail_reward = 10;
        }

        gm.Load_Int_v2(ref clear_count_savename, ref clear_count, 0);
        gm.Load_Int_v2(ref fail_count_savename, ref _fail_count, 0);
        // Writes a 0 first when no value is saved, so GetFloat below always reads a stored float.
        if (!PlayerPrefs.HasKey(clear_speed_savename)) PlayerPrefs.SetFloat(clear_speed_savename, 0);
        clear_speed = PlayerPrefs.GetFloat(clear_speed_savename);
        gm.Load_Int_v3(HIGHEST_FAIL_COUNT_SAVENAME, 0);

        Init();
    }
    /// <summary>
    /// Rebuilds SelectionRects from the children of SelectionParentRect, replacing anything
    /// assigned in the Inspector. It gives each child a Button that reports its own index and wraps
    /// each rect in an Avatar.
    /// </summary>
    void Init() {
        baseObject = this.gameObject;
        List<Avatar> tempAvatarList = new List<Avatar>();
        SelectionRects = new RectTransform[SelectionParentRect.childCount];

        for (int i = 0; i < SelectionParentRect.childCount; i++)
        {
            RectTransform _rect = SelectionParentRect.GetChild(i).gameObject.GetComponent<RectTransform>();
            SelectionRects[i] = _rect;

            // A per-iteration copy, because a lambda that captured the for variable i would see
            // its final value (childCount) in every listener.
            int curNumTemp = i;
            
            SelectionRects[i].gameObject.AddComponent<Button>().onClick.AddListener(()=> {
                OnClickSelection(curNumTemp);
            });
            
            tempAvatarList.Add(new Avatar(_rect));
        }
        ExampleAvatar = new Avatar(ExampleRect);

        SelectionAvatars = tempAvatarList.ToArray();
        // The starting facing scale is kept so the walk can face the other way by negating it.
        originLocalScaleX = ExampleAvatar.GetPvpAvatar().gameObject.transform.localScale.x;
    }
    /// <summary>
    /// Deals a new puzzle. It puts the example back at x = 0 and clears the selection, then picks a
    /// fresh costume and answer index. Both animations are restarted before the choices are
    /// dressed.
    /// </summary>
    public void Refresh()
    {
        if (baseObject == null)
        {
            baseObject = this.gameObject;
        }
        ExampleRect.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, ExampleRect.GetComponent<RectTransform>().anchoredPosition.y);
        isExampleGoingLeft = true;
        alphaFloatForExampleAvatar = 0.5f;

        isSelected = false;
        // The last pick's check mark goes with it, so no choice looks selected.
        foreach (RectTransform rect in SelectionRects)
            rect.transform.Find("Check").gameObject.SetActive(false);
        baseObject.SetActive(true);
        isActive = true;
        
        string tempCostume = randomCosutmeMaker.Create();
        ExampleAvatar.ChangeCostume(tempCostume);

        // Random.Range with ints excludes the maximum, so with four choices the answer is 0..3 and
        // any choice can be right.
        int tempAnswerNumber = Random.Range(0, SelectionAvatars.Length);
        AnswerNumber = tempAnswerNumber;
        // A running walk is stopped before a new one starts, so two coroutines never move the same
        // rect at once.
        if (CorAnswerMove == null)
        {
            CorAnswerMove = PlayExampleAnimation();
            StartCoroutine(CorAnswerMove);
        }
        else
        {
            StopCoroutine(CorAnswerMove);
            CorAnswerMove = null;
            CorAnswerMove = PlayExampleAnimation();
            StartCoroutine(CorAnswerMove);
        }
        if (CorAnswerAlpha == null)
        {
            CorAnswerAlpha = PlayExampleAlpha();
            StartCoroutine(CorAnswerAlpha);
        }
        else
        {
            StopCoroutine(CorAnswerAlpha);
            CorAnswerAlpha = null;
            CorAnswerAlpha = PlayExampleAlpha();
            StartCoroutine(CorAnswerAlpha);
        }
        
        // Only the answer gets the exact costume. Every other choice gets a CreateOther decoy and
        // is set to its idle motion.
        SelectionAvatars[tempAnswerNumber].ChangeCostume(tempCostume);
        int otherIndex = 0;
        foreach (Avatar _avatar in SelectionAvatars)
        {
            if (otherIndex != tempAnswerNumber)
            {
                _avatar.ChangeCostume(randomCosutmeMaker.CreateOther());
                _avatar.GetPvpAvatar().PlayIdleMotion();
            }
            otherIndex++;
        }
    }
    /// <summary>
    /// Clearing isActive ends both animation loops at their next check; the walk coroutine is also
    /// stopped at once.
    /// </summary>
    public void Close()
    {
        isActive = false;
        StopCoroutine(CorAnswerMove);
        CorAnswerMove = null;
        baseObject.SetActive(false);

    }
    public void OnClickSelection(int index)
    {
        isSelected = true;
        SelectedNumber = index;
        DrawSelected(index);
    }
    /// <summary>
    /// Hides every "Check" child and then shows the chosen one; each selection child must have a
    /// child named "Check".
    /// </summary>
    void DrawSelected(int select)
    {
        foreach(RectTransform rect in SelectionRects)
        {
            rect.transform.Find("Check").gameObject.SetActive(false);
        }
        SelectionRects[select].transform.Find("Check").gameObject.SetActive(true);
    }
    /// <summary>
    /// Without a pick since the last Refresh, OK does nothing.
    /// </summary>
    public void OnClickOK()
    {
        if(isSelected)
            Get_Reward();
    }

    bool isExampleGoingLeft = true;
    float anchorPosMAX;
    float originLocalScaleX;
    float targetX;
    /// <summary>
    /// Walks the example between +width and -width of ExampleRect, flipping its facing through the
    /// sign of scale x. Each batch makes ten moves of up to 10 units, each after about 0.005 s of
    /// real time, then may play an attack motion. For example, with a width of 300 and a start at
    /// 0, the first leg takes 30 moves, which is three batches.
    /// </summary>
    IEnumerator PlayExampleAnimation()
    {
        // The width is read once, when the coroutine starts, so resizing during the walk does not
        // change the turning points.
        anchorPosMAX = ExampleRect.rect.width;
        while (isActive)
        {
            Debug.Log("hihi");
            DG.Tweening.Sequence seqence = DG.Tweening.DOTween.Sequence();
            seqence.timeScale = 1f;
            if (isExampleGoingLeft)
            {
                ExampleAvatar.GetPvpAvatar().gameObject.transform.localScale = new Vector3(originLocalScaleX, ExampleAvatar.GetPvpAvatar().gameObject.transform.localScale.y, ExampleAvatar.GetPvpAvatar().gameObject.transform.localScale.z);
                targetX = anchorPosMAX;
            }
            else
            {
                ExampleAvatar.GetPvpAvatar().gameObject.transform.localScale = new Vector3(-originLocalScaleX, ExampleAvatar.GetPvpAvatar().gameObject.transform.localScale.y, ExampleAvatar.GetPvpAvatar().gameObject.transform.localScale.z);
                targetX = -anchorPosMAX;
            }
            // MoveTowards ends exactly on the target, so the 1-unit tolerance always ends a leg.
            while (Mathf.Abs(ExampleRect.GetComponent<RectTransform>().anchoredPosition.x - (targetX)) >= 1)
            {
                for (int i=0;i<10;i++)
                {
                    yield return new WaitForSecondsRealtime(0.005f);
                    ExampleRect.GetComponent<RectTransform>().anchoredPosition = Vector2.MoveTowards(ExampleRect.GetComponent<RectTransform>().anchoredPosition, new Vector2((targetX), ExampleRect.GetComponent<RectTransform>().anchoredPosition.y), 10);
                }
                ExampleAvatar.GetPvpAvatar().PlayAttackMotionOnlyRandomly();
            }
            // isActive is checked only between legs, so after Close a leg in progress only stops
            // if this coroutine was stopped as well.
            isExampleGoingLeft = !isExampleGoingLeft;
        }
    }
    float alphaFloatForExampleAvatar = 0.5f;
    bool isIncreasingAlph = false;
    /// <summary>
    /// Changes the example's alpha by 0.01 every 0.01 s of scaled time. It turns down once above
    /// 0.9 and turns up once at or below 0.35. From 0.5 going down, it turns after about 15 steps,
    /// then climbs for about 55. The direction flag is not reset by Refresh.
    /// </summary>
    IEnumerator PlayExampleAlpha()
    {
        while (isActive)
        {
            yield return new WaitForSeconds(0.01f);
            if (isIncreasingAlph)
            {
                alphaFloatForExampleAvatar += 0.01f;
            }
            else
            {
                alphaFloatForExampleAvatar -= 0.01f;
            }
            ExampleAvatar.SetAlphaColorRecursive(ExampleAvatar.GetPvpAvatar().gameObject, alphaFloatForExampleAvatar);
            if (alphaFloatForExampleAvatar > 0.9f && isIncreasingAlph)
            {
                isIncreasingAlph = false;
            }
            else if (alphaFloatForExampleAvatar <= 0.35f && !isIncreasingAlph)
            {
                isIncreasingAlph = true;
            }
        }
        yield break;
    }

    #region Reward
    /// <summary>
    /// Grades the pick against AnswerNumber. On a right pick it hides the window, pops the Esc
    /// handler and pays the reward for bt. A rebirth check pays rubies only when monster_lv reaches
    /// highest_lv times EXTRA_REWARD_CUTLINE, but it always performs the rebirth. On a wrong pick
    /// it saves the failure, deals a new puzzle and starts the countdown.
    /// </summary>
    public void Get_Reward()
    {
        if (SelectedNumber == AnswerNumber)
        {
            HighestFailCount = 0;
            baseObject.SetActive(false);
            EscapeKeyHandler.instance.RemoveLastEscDel();
            EscapeKeyHandler.instance.isOn = true;
            switch (bt)
            {
                case BotCheckerType.rebirth:
                    if (gm.sm.monster_lv>=gm.sm.highest_lv*EXTRA_REWARD_CUTLINE)
                    {
                        Manager.GetItemMessage(Resourse_Type.ruby, rebirth_reward, 0);
                        gm.Play_SoundEff("Cash");
                    }
                    gm.rebirth_mgr.Do_Rebirth();
                    break;

                case BotCheckerType.ruby_fly:
                    Manager.GetItemMessage(Resourse_Type.ruby, ruby_fly_reward, 0);
                    gm.Play_SoundEff("Cash");
                    break;

                case BotCheckerType.mail:
                    Manager.GetItemMessage(Resourse_Type.ruby, mail_reward, 0);
                    gm.Play_SoundEff("Cash");
                    break;
            }
            SelectedNumber = 0;
            clear_count++;
            PlayerPrefs.SetInt(clear_count_savename, clear_count);
            bt = BotCheckerType.none;
            // bt is cleared before Close, so the reward cannot be paid twice for the same check.
            Close();
        }
        else
        {
            SelectedNumber = 0;
            fail_count++;
            PlayerPrefs.SetInt(fail_count_savename, fail_count);
            Setting();

            //delay time. using highest_fail_count
            float delay = 5 * (Mathf.Pow(10, HighestFailCount));
            StartCoroutine(InputDelayLoop(delay));

            HighestFailCount++;
            // The saved record is raised only when a value is already stored and the current
            // streak beats it.
            if (PlayerPrefs.HasKey(HIGHEST_FAIL_COUNT_SAVENAME)) {
                if (HighestFailCount > PlayerPrefs.GetInt(HIGHEST_FAIL_COUNT_SAVENAME))
                {
                    PlayerPrefs.SetInt(HIGHEST_FAIL_COUNT_SAVENAME, HighestFailCount);
                }
            }
            
        }
    }
    /// <summary>
    /// Shows DelayPanel and rewrites its text once per real second, counting down from delay, then
    /// hides the panel. The {0:N0} format prints the number with group separators and no decimals,
    /// for example 5,000.
    /// </summary>
    IEnumerator InputDelayLoop(float delay) {
        float lastDelayTime = delay;
        var stateStr = string.Format("{0:N0} {1} \n {2}", lastDelayTime, gm.LanguageChanger_v2(gm.ep.ld_global_info, 172), gm.LanguageChanger_v2(gm.ep.ld_global_info, 173));
        DelayPanel.SetActive(true);
        PrintDelayText(stateStr);
        while (lastDelayTime > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            lastDelayTime--;
            stateStr = string.Format("{0:N0} {1} \n {2}", lastDelayTime, gm.LanguageChanger_v2(gm.ep.ld_global_info, 172), gm.LanguageChanger_v2(gm.ep.ld_global_info, 173));
            PrintDelayText(stateStr);
        }
        DelayPanel.SetActive(false);
    }
    void PrintDelayText(string str) {
        DelayPanel.GetComponentInChildren<Text>().text = str;
    }
    #endregion

    /// <summary>
    /// The Esc handler is added only when the window is hidden, so reopening an open window does
    /// not stack handlers. The clear-speed counter restarts from 0 on every open.
    /// </summary>
    public void Open_BotChecker(BotCheckerType type)
    {
        bt = type;

        if (!win_bot_checker.activeSelf)
        {
            OnEsc esc1 = new OnEsc();
            esc1.AddListener(() =>
            {
                win_bot_checker.SetActive(false);
            });
            EscapeKeyHandler.instance.AddEscDelgate(esc1);
        }
        Setting();
        win_bot_checker.SetActive(true);
        current_clear_speed = 0;
        StartCoroutine(Cor_Clear_Speed_Checker());
    }

    /// <summary>
    /// Deals a puzzle, then sets the guide text and close controls for bt. Only rebirth shows the
    /// close button and turns Esc handling back on. ruby_fly and mail share one guide text.
    /// </summary>
    public void Setting()
    {
        if (isInit)
        {
            isInit = true;
            Init();
        }
        Refresh();

        // Esc handling is off for every type except rebirth, which turns it back on below.
        EscapeKeyHandler.instance.isOn = false;
        btn_close.SetActive(false);

        switch (bt)
        {
            case BotCheckerType.rebirth:
                btn_close.SetActive(true);
                txt_guide_info.text = gm.lm.npc_bot_checker_rebirth;
                EscapeKeyHandler.instance.isOn = true;
                break;

            case BotCheckerType.ruby_fly:
                txt_guide_info.text = gm.lm.npc_bot_checker_ruby_fly;
                break;

            case BotCheckerType.mail:
                txt_guide_info.text = gm.lm.npc_bot_checker_ruby_fly;
                break;
        }

        current_fail_count = 0;
    }

    
}
/// <summary>
/// Builds costume strings of six '/'-separated numbers: head, body, back, sword kind, sword index
/// and sword size. Back stays 0, kind stays 2 and size stays 1.
/// </summary>
public class RandomCostumeStringMaker
{
    
    /// <summary>
    /// These maxima are exclusive in Random.Range, so helmets roll 0..46.
    /// </summary>
    const int index_helmet_max = 47;        //max 47
    const int index_back_max = 38;      //max 38
    const int index_body_max = 24;      //max 24
    const int index_epic_sword_max =39;
    int head_index;
    int body_index;
    int back_index;
    int sword_index;
    int sword_kind = 2; //0~2
    int sword_size = 1; //1~1

    public enum CostumeParts
    {
        head,
        body,
        back,
        sword_kind,
        sword_index
    }

    public int HelemetIndex
    {
        get { return head_index; }
    }
    public int BodyIndex
    {
        get { return body_index; }
    }
    public int BackIndex
    {
        get { return back_index; }
    }
    public int SwordIndex
    {
        get { return sword_index; }
    }
    /// <summary>
    /// Rolls a head, body and sword that each differ from the last Create result, then copies back
    /// one of the three at random. Each decoy therefore shares exactly one of those parts with the
    /// example. For example, with 5/3/0/2/10/1, rolls of 12, 7 and 20 and case 1 give
    /// 12/3/0/2/20/1. The retry loops end because every range holds more than one value.
    /// </summary>
    public string CreateOther()
    {
        int _head_index = Random.Range(0, index_helmet_max);
        while (_head_index == HelemetIndex)
        {
            _head_index = Random.Range(0, index_helmet_max);
        }
        int _body_index = Random.Range(0, index_body_max);
        while (_body_index == BodyIndex)
        {
            _body_index = Random.Range(0, index_body_max);
        }
        int _sword_index = Random.Range(0, index_epic_sword_max);
        while (_sword_index == sword_index)
        {
            _sword_index = Random.Range(0, index_epic_sword_max);
        }

        switch (Random.Range(0, 3))
        {
            case 0: _head_index = HelemetIndex; break;
            case 1: _body_index = BodyIndex; break;
            case 2: _sword_index = sword_index; break;
        }
        // The leading "" makes each + a string concatenation, so the '/' chars are appended as
        // text rather than added as numbers.
        return "" + _head_index + '/' + _body_index + '/' + back_index + '/' + sword_kind + '/' + _sword_index + '/' + sword_size;
    }

    public string Create()
    {
        head_index = Random.Range(0, index_helmet_max);
        body_index = Random.Range(0, index_body_max);
        sword_index = Random.Range(0, index_epic_sword_max);
        return "" + head_index + '/' + body_index + '/' + back_index + '/' + sword_kind + '/' + sword_index + '/' + sword_size;
    }
}
