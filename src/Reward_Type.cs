/// <summary>
/// Index into QuestControl.data_reward; 0 is never rolled.
/// </summary>
public enum Reward_Type
{
    none,
    ruby,
    sp,
    exp,
    us,
    melee_helper_piece,
    range_helper_piece,
    elemental
}
