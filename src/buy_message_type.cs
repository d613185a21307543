/// <summary>
/// Two message kinds, buy and use, valued 0 and 1.
/// </summary>
public enum buy_message_type
{
    buy,
    use
}
