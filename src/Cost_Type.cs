/// <summary>
/// The currencies a price can be charged in, as named in the skin sheet.
/// </summary>
public enum Cost_Type
{
    soul,
    rp,
    ms,
    rfp,
    ruby
}
