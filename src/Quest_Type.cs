/// <summary>
/// Index into QuestControl.data_name / data_goal and ld_contract_list; the order of QuestControl's lists.
/// </summary>
public enum Quest_Type
{
    count_atk,
    kill_mob,
    kill_boss,
    clear_stage,
    use_skill,
    got_mail,
    play_time,
    dungeon,
    small_mob,
    medium_mob,
    big_mob
}
