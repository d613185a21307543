/*
 * Wraps a prefab-based avatar that is either placed inside a UI RectTransform and scaled to fit
 * it, or spawned on its own at a uniform scale. Both constructors instantiate a prefab from
 * Resources, cache its PvpAvatar component and call Initialize on it. Costume strings are parsed
 * into skin data and handed to that component's skin controller.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using JsonFx.Json;
using UnityEngine.Networking;
using System;
using Spine.Unity;
using Spine;

public class Avatar {
    private SpriteRenderer BaseRectangle;
    private GameObject RootObject;


    private PvpAvatar AvatarComponent;
    private RectTransform RootRect;

    /// <summary>
    /// Parents the instance under the rect's transform, then fits it to that rect.
    /// </summary>
    public Avatar(RectTransform rect) {
        RootRect = rect;
        GameObject baseObject = Resources.Load<GameObject>("AvatarPrefab/AvatarForRanking");
        GameObject avatarRootObj = GameObject.Instantiate(baseObject, rect.transform);
        RootObject = avatarRootObj;

        BaseRectangle = avatarRootObj.GetComponent<SpriteRenderer>();
        AvatarComponent = avatarRootObj.GetComponent<PvpAvatar>();
        GetPvpAvatar().Initialize();
        FitRectransform(rect);

    }

    /// <summary>
    /// The instance is returned through bodyObj; size applies to all three axes, so the default 5
    /// gives a scale of (5, 5, 5).
    /// </summary>
    public Avatar(out GameObject bodyObj, int size = 5) {
        GameObject baseObject = Resources.Load<GameObject>("AvatarPrefab/AvatarForMonster");
        GameObject avatarRootObj = GameObject.Instantiate(baseObject);

        AvatarComponent = avatarRootObj.GetComponent<PvpAvatar>();
        avatarRootObj.transform.localScale = size * Vector3.one;
        bodyObj = avatarRootObj;
        GetPvpAvatar().Initialize();
    }
  
    public PvpAvatar GetPvpAvatar() {
        return AvatarComponent;
    }

    public void SetActive(bool isActive) {
        RootObject.SetActive(isActive);
    }

    /// <summary>
    /// Converts the rect's corners to world space through the parent canvas's camera and scales the
    /// root so its sprite height matches twice the smaller extent. For example, a height of 1.5 and
    /// a width of 2 give min 3; a sprite height of 6 gives ratio 0.5, halving the x and y scale.
    /// </summary>
    public void FitRectransform(RectTransform rect) {
        // Captured before rescaling so the root can be moved back onto the rect's position
        // afterwards.
        Vector3 Originpos = rect.transform.position;
        Vector2 bottomleft = rect.rect.center + new Vector2(-rect.rect.width / 2, -rect.rect.height / 2);
        Vector2 topright = rect.rect.center + new Vector2(rect.rect.width / 2, rect.rect.height / 2);
        Camera cameraa = rect.GetComponentInParent<Canvas>().worldCamera;
        Vector2 result = cameraa.ScreenToWorldPoint(bottomleft);
        Vector2 result2 = cameraa.ScreenToWorldPoint(topright);
        Vector2 result3 = cameraa.ScreenToWorldPoint(rect.rect.size);
        Debug.Log(" wordld dddasdadas + " + result3.x + "<" + result3.y);
        float desueYy = (result2.y - result.y);
        float desueYx = (result2.x - result.x);
        float min = desueYy;
        if(desueYy > desueYx) {
            min = desueYx;
        }
        else {
            min = desueYy;
        }
        min *= 2;
        Debug.Log("min " + min);
        float size = BaseRectangle.bounds.size.y;
        Debug.Log("size" + size);
        float ratio = min / size;
        Debug.Log("ratio" + ratio);
        Debug.Log("root x scale origin : " + BaseRectangle.bounds.size.y);
        RootObject.transform.localScale = new Vector3(RootObject.transform.localScale.x * ratio, RootObject.transform.localScale.y * ratio, 1);
        RootObject.transform.position = Originpos;
        RootObject.transform.localPosition = RootObject.transform.localPosition + new Vector3(5,0 , 0);
    }



    /// <summary>
    /// Expects five slash-separated integers: tier, color1, color2, skin type, skin ID. Fewer parts
    /// throw IndexOutOfRangeException, and non-numeric parts throw FormatException.
    /// </summary>
    public void ChangeCostume(string costumeString) {
        string[] seperatedString = costumeString.Split('/');
        int userTier = Convert.ToInt32(seperatedString[0]);
        int userColor1 = Convert.ToInt32(seperatedString[1]);
        int userColor2 = Convert.ToInt32(seperatedString[2]);
        int userSkinType = Convert.ToInt32(seperatedString[3]);
        int userSkinID = Convert.ToInt32(seperatedString[4]);
        int skinSize = 0;
        // Type 0 reads the evol size and type 1 the rift size, type 2 is fixed at 1, and any other
        // type leaves the size at 0.
        if (userSkinType == 0) {
            skinSize = GameManager.instance.ep.data_sword_skin[userSkinID].evol_skin_size;
        }
        else if (userSkinType == 1) {
            skinSize = GameManager.instance.ep.data_sword_skin[userSkinID].rift_skin_size;
        }
        else if (userSkinType == 2) {
            skinSize = 1;
        }
        UserSkinData selectSkinInfo = new UserSkinData(userTier, skinSize, userSkinID, userSkinType, userColor1, userColor2);
        GetPvpAvatar().SkinController.SyncSkinData(selectSkinInfo);

    }
    /// <summary>
    /// Depth-first over the whole hierarchy; it keeps RGB and replaces only alpha. Objects without
    /// a SpriteRenderer are skipped, but their children are still visited.
    /// </summary>
    public void SetAlphaColorRecursive(GameObject targetObject, float alphaValue) {
        if (targetObject.GetComponent<SpriteRenderer>() != null) {
            targetObject.GetComponent<SpriteRenderer>().color = new Color(targetObject.GetComponent<SpriteRenderer>().color.r, targetObject.GetComponent<SpriteRenderer>().color.g, targetObject.GetComponent<SpriteRenderer>().color.b, alphaValue);
        }
        for (int i = 0; i < targetObject.transform.childCount; i++) {
            SetAlphaColorRecursive(targetObject.transform.GetChild(i).gameObject, alphaValue);
        }
    }
}
