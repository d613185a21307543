/*
 * Caches epic sword sprites from Resources. The constructor gets every sword id from the manager's
 * data holder and loads each sword sprite and icon into dictionaries keyed by id. Perk icons are
 * loaded on first request and kept. Each getter returns null for an id it does not know.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class EpicSwordResourcesHolder
{
    readonly string IconPath = "EpicSwordHon";
    readonly string SwordPath = "EpicSword";
    readonly string PerkPath = "EpicSwordPerk";
    
    public Dictionary<string,Sprite> SwordSpriteDictionary;
    public Dictionary<string,Sprite> SwordIconDictionary;
    public Dictionary<string,Sprite> PerkCacheDictionary;
    
    EpicSwordManager epicSwordManager;

    public EpicSwordResourcesHolder(EpicSwordManager epicSwordMgr)
    {
        epicSwordManager = epicSwordMgr;
        var idList = epicSwordManager.DataHolder.GetTotalSwordIds().ToList();
        var perkLlist = epicSwordManager.DataHolder.swordPerkInfo.Values.ToList();
        Load(idList,perkLlist);
    }
    
    public void Load(List<string> idList, List<SwordPerkInfo> perkList){
        SwordSpriteDictionary = new Dictionary<string, Sprite>();
        SwordIconDictionary = new Dictionary<string,Sprite>();
        foreach(string id in idList){
            var iconPath = Path.Combine(IconPath,id);
            var sWordPath = Path.Combine(SwordPath,id);
            var newSword = Resources.Load<Sprite>(sWordPath);
            var newIcon = Resources.Load<Sprite>(iconPath);
            
            // A missing sword sprite is only logged; null is still stored, so GetSwrodSprite
            // returns null just as it does for an unknown id.
            if(newSword == null){
                Debug.LogError("no that sword : "+iconPath);
            }
            
            // Dictionary.Add throws if idList holds the same id twice.
            SwordSpriteDictionary.Add(id ,newSword);
            SwordIconDictionary.Add(id,newIcon);
        }
        
        PerkCacheDictionary = new Dictionary<string, Sprite>();
    }
    public Sprite GetHonIconSprite(string id){
        if(SwordIconDictionary.ContainsKey(id)){
            return SwordIconDictionary[id];
        }
        return null;
    }
    public Sprite GetSwrodSprite(string id){
        if(SwordSpriteDictionary.ContainsKey(id)){
            return SwordSpriteDictionary[id];
        }
        return null;
    }
    /// <summary>
    /// Results are cached even when the load returns null, so a missing perk sprite is not looked
    /// up again on every call.
    /// </summary>
    public Sprite GetPerkIcon(string id){
        if(PerkCacheDictionary.ContainsKey(id)){
            return PerkCacheDictionary[id];
        }
        
        var perkPath = Path.Combine(PerkPath,id);
        var perk = Resources.Load<Sprite>(perkPath);
        PerkCacheDictionary.Add(id,perk);
        return perk;
    }
}
