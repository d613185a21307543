using Keiwando.BigInteger;

/// <summary>Static shortcuts to the message manager (gm.mm).</summary>
public class Manager
{
    /// <summary>Pays amount of type (sub: the helper index for helper pieces) and shows it.</summary>
    public static void Get_Item(Resourse_Type type, int sub, int amount)
    {
        GameManager.instance.mm.GetItemMessage(type, amount, sub);
    }

    public static void GetItemMessage(Resourse_Type type, BigInteger amount, int sub)
    {
        GameManager.instance.mm.GetItemMessage(type, amount, sub);
    }

    public static void Messaging(string text)
    {
        GameManager.instance.mm.Pop_Message(text);
    }
}
