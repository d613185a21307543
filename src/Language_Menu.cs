using UnityEngine;
/// <summary>
/// Start is empty, so this component adds nothing beyond LanguageManager.
/// </summary>
public class Language_Menu : LanguageManager
{

    
    // Start is called before the first frame update
    void Start()
    {    
    }
}
