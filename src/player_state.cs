/// <summary>idle is the default until SpawnManager starts the battle; stop blocks every attack.</summary>
public enum player_state
{
    idle,
    battle,
    stop
}
