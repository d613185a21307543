/// <summary>
/// helmet, costume, back and sword are also the order of SkinUpgradeManager's tracks.
/// </summary>
public enum Skin_Type
{
    helmet,
    costume,
    back,
    sword,
    effect
}
