using Keiwando.BigInteger;

/// <summary>
/// One step of the abridged number units: number is 1000^n, unit its letter(s) ("K" for 1000).
/// </summary>
public class NumK
{
    public BigInteger number;
    public string unit;
}
