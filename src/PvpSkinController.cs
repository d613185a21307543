/*
 * Turns a UserSkinData into a figure's four sprites. The helmet is picked by tier, the costume and
 * back by color1 and color2, and the sword by skinId from a folder chosen by skinType. The
 * renderers are fixed at construction, and SyncSkinData can be called again whenever the data
 * changes.
 */
using UnityEngine;

/// <summary>
/// Dresses a figure: helmet, costume, back and sword sprites from its skin data.
/// </summary>
public class PvpSkinController
{
    private SpriteRenderer img_helmet;
    private SpriteRenderer img_costume;
    private SpriteRenderer img_back;
    private SpriteRenderer img_sword;

    public PvpSkinController(SpriteRenderer img_helmet, SpriteRenderer img_costume, SpriteRenderer img_back, SpriteRenderer img_sword)
    {
        this.img_helmet = img_helmet;
        this.img_costume = img_costume;
        this.img_back = img_back;
        this.img_sword = img_sword;
    }

    public void SyncSkinData(UserSkinData data)
    {
        // Paths are built from the values under Resources, e.g. tier 3 loads Skin/Helmet/3. A
        // missing asset makes Resources.Load return null, which clears that sprite.
        img_helmet.sprite = Resources.Load<Sprite>("Skin/Helmet/" + data.tier);
        img_costume.sprite = Resources.Load<Sprite>("Skin/Costume/" + data.color1);
        img_back.sprite = Resources.Load<Sprite>("Skin/Back/" + data.color2);

        // Sword kind: 0 evolution sword, 1 rift sword, 2 epic sword.
        switch (data.skinType)
        {
            case 0:
                img_sword.sprite = Resources.Load<Sprite>("Skin/Sword/" + data.skinId);
                break;
            case 1:
                img_sword.sprite = Resources.Load<Sprite>("Skin/RiftSword/" + data.skinId);
                break;
            // The epic folder sits directly under Resources, not under Skin. Any skinType other
            // than 0 to 2 matches no case and leaves the last sword sprite in place.
            case 2:
                img_sword.sprite = Resources.Load<Sprite>("EpicSword/" + data.skinId);
                break;
        }
    }
}
