/// <summary>Index into DailyQuest.count; the values match the raw indices the game counts with.</summary>
public enum daily_quest
{
    none = 0,
    mob_kill = 1,
    boss_kill = 2,
    quest_clear = 3,
    skill = 4,
    stage_clear = 5,
    ruby_fly = 9
}
