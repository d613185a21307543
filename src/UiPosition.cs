/*
 * Lays out item objects inside a panel once, when the object wakes. The base class sizes the panel
 * to fit a single horizontal row of items. UiPosition_List reuses the same win_base and obj_item
 * fields to build a grid four columns wide that grows downward.
 */
using UnityEngine;



 public class UiPosition : MonoBehaviour
{
	public GameObject win_base;
    public GameObject[] obj_item;

    void Awake()
	{
		var base_rect = win_base.GetComponent<RectTransform>();
		base_rect.sizeDelta = new Vector2(150 * obj_item.Length, 160);
		// Moving the panel right by half its new width keeps it to one side of the parent as the
		// item count grows.
		base_rect.localPosition = new Vector3(base_rect.sizeDelta.x / 2, 0, 0);

		// Each item is centred in its own 150-wide slot: 3 items give a width of 450 and x values
		// -150, 0 and 150.
		float base_pos = (base_rect.sizeDelta.x / 2 - 75) * -1;

		for (int i = 0; i < obj_item.Length; i++)
		{
			var rect = obj_item[i].GetComponent<RectTransform>();
			rect.localPosition = new Vector3(base_pos, rect.localPosition.y, rect.localPosition.z);

			base_pos += 150;
		}
	}


}

public class UiPosition_List : UiPosition
{
  

    void Awake()
    {
        var base_rect = win_base.GetComponent<RectTransform>();
        // Rows are Length / 4 rounded up; 8 items give height 150, 9 give 225.
        base_rect.sizeDelta = new Vector2(base_rect.sizeDelta.x, ((obj_item.Length + 3) / 4) * 75);
        base_rect.localPosition = new Vector3(0, (base_rect.sizeDelta.y / 2) * -1, 0);

        // The columns sit at -111, -37, 37 and 111; after the fourth item, count resets and the
        // next row starts 74 lower.
        float start_x = -111;
        float start_y = (base_rect.sizeDelta.y / 2.0f) - 38.5f;
        int count = 0;
        for (int i = 0; i < obj_item.Length; i++)
        {
            var rect = obj_item[i].GetComponent<RectTransform>();
            rect.localPosition = new Vector3(start_x, start_y, rect.localPosition.z);

            start_x += 74f;
            count++;
            if(count >= 4)
            {
                start_y -= 74.0f;
                start_x = -111;
                count = 0;
            }
        }
    }
}
