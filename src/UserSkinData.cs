/// <summary>
/// The look of a figure, read from a costume string "tier/color1/color2/skinType/skinId" (in the
/// game's strings: helmet / costume / back / sword kind / sword index) and the sword's size.
/// </summary>
public class UserSkinData
{
    public int tier;
    public int skinSize;
    public int skinId;
    public int skinType;
    public int color1;
    public int color2;

    public UserSkinData(int tier, int skinSize, int skinId, int skinType, int color1, int color2)
    {
        this.tier = tier;
        this.skinSize = skinSize;
        this.skinId = skinId;
        this.skinType = skinType;
        this.color1 = color1;
        this.color2 = color2;
    }
}
