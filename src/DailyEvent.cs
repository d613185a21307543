/*
 * Builds a daily event window from a platform-specific date range, shows or hides the event button
 * depending on whether a supplied date string falls inside that range, and grants a fixed reward
 * bundle. Awake must run first: it fills the shared day count and date lists that CheckDailyEvent
 * and InitiateSlots index. A matching check turns on the button and builds the slot rows once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[SerializeField]
public class DailyEventSlot
{
    public Image img_Bg;
    public Text txt_Day;
    public Image[] img_ItemIcon = new Image[3];
    public Text[] txt_ItemEa = new Text[3];
}

public class DailyEvent : MonoBehaviour
{
	public static DailyEvent instance;

	public GameObject obj_base;
	public GameObject slotOrigin;
    public Text txt_eventTitle;

	public List<DailyEventSlot> dailyEventSlots = new List<DailyEventSlot>();
	/// <summary>
	/// Dates as zero-padded "MM/dd/yyyy" strings. CheckDailyEvent compares against these exactly,
	/// so callers must pass that format.
	/// </summary>
	public List<string> eventDateTerm = new List<string>();
    private List<DateTime> eventDateTimes = new List<DateTime>();

    private GameManager gm { get { return GameManager.instance; } }

	private bool dailyEventActive;
	private bool dailyEventSlotInit;
    private DateTime startDate;
    private DateTime endDate;

    /// <summary>
    /// Difference between end and start in days. The range is inclusive, so lists hold
    /// eventDayCount + 1 entries.
    /// </summary>
    private int eventDayCount;

    private void Awake()
    {
        instance = this;
        txt_eventTitle.text = "! new companion event !";
        switch(Application.platform)
        {
            default:
                startDate = new DateTime(2019, 7, 3);
                endDate = new DateTime(2019, 7, 9);
                break;

            case RuntimePlatform.Android:
                startDate = new DateTime(2019, 7, 5);
                endDate = new DateTime(2019, 7, 11);
                break;

            case RuntimePlatform.IPhonePlayer:
                startDate = new DateTime(2019, 6, 24);
                endDate = new DateTime(2019, 7, 3);
                break;
        }

        eventDateTerm.Clear();
        eventDateTimes.Clear();

        // For a range from the 3rd to the 9th, this is 6, and the loop below adds seven days.
        eventDayCount = (int)endDate.Subtract(startDate).TotalDays;

        for (int i = 0; i <= eventDayCount; ++i)
        {
            var day = startDate.AddDays(i);
            eventDateTerm.Add(string.Format("{0:00}/{1:00}/{2:0000}", day.Month, day.Day, day.Year));
            eventDateTimes.Add(day);
        }
    }

	public void CheckDailyEvent(string targetDateTime)
	{
        // Cleared first, so a date outside the range also revokes an earlier positive check.
        dailyEventActive = false;

        for (int i = 0; i <= eventDayCount; ++i)
        {
            if(targetDateTime == eventDateTerm[i])
            {
                dailyEventActive = true;
                break;
            }
        }

		if (dailyEventActive)
		{
			gm.om.btn_event.SetActive(true);
			InitiateSlots();
		}
		else 
		{
			gm.om.btn_event.SetActive(false);	
		}
	}

	public void GetDailyEventReward()
	{
		// The reward is granted only while the most recent CheckDailyEvent matched.
		if (dailyEventActive)
		{
            GetEventReward();
        }
	}

    void GetEventReward()
    {
        Manager.Get_Item(Resourse_Type.ruby, 0, 1000);
        Manager.Get_Item(Resourse_Type.epicSwordShard, 0, 100);
        Manager.Get_Item(Resourse_Type.exp, 0, 150000);
    }

	void InitiateSlots()
	{
		// This guard builds the rows only once, so repeated matching checks do not spawn
		// duplicates.
		if (!dailyEventSlotInit)
		{
            dailyEventSlots.Clear();

            for (int i = 0; i <= eventDayCount; ++i)
            {
                GameObject generatedSlot = Instantiate(slotOrigin, obj_base.transform);
                DailyEventSlot slot = new DailyEventSlot();
                // This expects the slot template's first eight children in this order: background,
                // day label, then icon and count pairs.
                slot.img_Bg = generatedSlot.transform.GetChild(0).GetComponent<Image>();
                slot.txt_Day = generatedSlot.transform.GetChild(1).GetComponent<Text>();
                slot.img_ItemIcon[0] = generatedSlot.transform.GetChild(2).GetComponent<Image>();
                slot.txt_ItemEa[0] = generatedSlot.transform.GetChild(3).GetComponent<Text>();
                slot.img_ItemIcon[1] = generatedSlot.transform.GetChild(4).GetComponent<Image>();
                slot.txt_ItemEa[1] = generatedSlot.transform.GetChild(5).GetComponent<Text>();
                slot.img_ItemIcon[2] = generatedSlot.transform.GetChild(6).GetComponent<Image>();
                slot.txt_ItemEa[2] = generatedSlot.transform.GetChild(7).GetComponent<Text>();
                dailyEventSlots.Add(slot);

                // Odd-indexed rows get a quarter-alpha background, giving alternating shading.
                if (i % 2 != 0)
                    slot.img_Bg.color = new Color(1f, 1f, 1f, 0.25f);

                slot.txt_Day.text = string.Format("{0}/{1}", eventDateTimes[i].Month, eventDateTimes[i].Day);
            }

			// The container is offset by 50 per day; six days place it at x = 300.
			obj_base.transform.localPosition = new Vector3(eventDayCount * 50, 0f);

			dailyEventSlotInit = true;
		}
	}
}
