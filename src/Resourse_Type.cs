/// <summary>
/// Kinds of resource the game counts, from ruby to epicSwordShard.
/// </summary>
public enum Resourse_Type
{
    ruby,
    soul,
    rp,
    exp,
    stage_point,
    ultimate_stone,
    melee_helper,
    range_helper,
    fire_element,
    water_element,
    earth_element,
    epicSwordShard
}
