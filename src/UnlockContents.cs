/*
 * Runs unlock checks when a given stage number is reached: stage 450 checks the helper box level
 * requirement and stage 750 checks the epic sword state.
 */
using UnityEngine;

public class UnlockContents : MonoBehaviour {
    public static UnlockContents instance;

    private GameManager gm { get { return GameManager.instance; } }
    void Awake(){
        instance = this;
    }
    
    public void CheckUnlockContents(int targetStage){
        // Any other stage number does nothing.
        switch (targetStage){
            case 450:
                gm.helper_box_mgr.Check_Lv_reuqire();
                break;
            case 750:
                Debug.LogWarning("Active 750 Content Unlock");
                EpicSwordTutorial.instance.CheckEpicSwordUnlockState();
                break;
        }
    }
}
