/*
 * Sets the attached Text once at start to a localized entry from the list field of
 * GameManager.instance.ep whose name is var_name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class LanguageSetter_List : MonoBehaviour


{   
    private List<Language_Data> language_list;

    public string var_name;

    public int content_num;


    // Start is called before the first frame update
    void Start()
    {
        var text = this.GetComponent<Text>();
        
        
        // var_name must name a public instance field holding a List<Language_Data>, or this lookup
        // or cast throws.
        this.language_list = (List<Language_Data>)GameManager.instance.ep.GetType().GetField(this.var_name).GetValue(GameManager.instance.ep) ;

        text.text = GameManager.instance.LanguageChanger_v2(this.language_list, this.content_num);        
       
    }
   
}
