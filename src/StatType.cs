/// <summary>
/// Three stat identifiers for field mobs and the rift blade.
/// </summary>
public enum StatType
{
    Field_Mob_Hp_Decrease,
    Field_RiftBlade_Dmg,
    Field_RiftBlade_Cool
}
