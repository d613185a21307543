/// <summary>
/// The cases a bot check can be raised for; none means no check.
/// </summary>
public enum BotCheckerType
{
    none,
    rebirth,
    ruby_fly,
    mail
}
