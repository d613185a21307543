/*
 * Sets the attached Text once at start to head, then the localized entry at num from the list
 * chosen by eLanguageDataTpye, then tail.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageTranslater : MonoBehaviour
{
    public ELanguageDataTpye eLanguageDataTpye;
    public int num;
    public string head;
    public string tail;
    // Start is called before the first frame update
    void Start()
    {
       

        // Any enum value other than global and epicSword leaves the text unchanged.
        switch (eLanguageDataTpye)
        {
            case ELanguageDataTpye.global:
                this.GetComponent<Text>().text = string.Format("{0}{1}{2}", this.head, GameManager.instance.LanguageChanger_v2(GameManager.instance.ep.ld_global_info, this.num), this.tail);
                
                break;
            case ELanguageDataTpye.epicSword:
                this.GetComponent<Text>().text = string.Format("{0}{1}{2}", this.head, GameManager.instance.LanguageChanger_v2(GameManager.instance.ep.ld_epicSword, this.num), this.tail);
                break;
        }
    }

    
}
