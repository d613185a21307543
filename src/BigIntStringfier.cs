using System.Collections.Generic;
using UnityEngine;
using Keiwando.BigInteger;

/// <summary>
/// Writes big numbers short: 1234 is "1.23K", 5678901 is "5.67M"; below 1000 the number itself.
/// </summary>
public class BigIntStringfier : MonoBehaviour
{
    /// <summary>
    /// Unit of 1000^n at index n: none, K, M, B, T, then aa, ab, ... zz.
    /// </summary>
    public static readonly string[] UNITS = Make_Units();

    static string[] Make_Units()
    {
        var units = new List<string> { "", "K", "M", "B", "T" };
        for (char a = 'a'; a <= 'z'; a++)
        {
            for (char b = 'a'; b <= 'z'; b++)
            {
                units.Add("" + a + b);
            }
        }
        return units.ToArray();
    }

    public string ConverToAbridgedStr(BigInteger value)
    {
        return Abridge(value);
    }

    /// <summary>
    /// Two decimals, cut (not rounded). Past the last unit the number keeps growing in front of it.
    /// </summary>
    public static string Abridge(BigInteger value)
    {
        string digits = value.ToString();
        string sign = "";
        if (digits.StartsWith("-"))
        {
            sign = "-";
            digits = digits.Substring(1);
        }

        int n = Mathf.Min((digits.Length - 1) / 3, UNITS.Length - 1);
        if (n == 0)
        {
            return sign + digits;
        }

        int whole = digits.Length - 3 * n;
        return sign + digits.Substring(0, whole) + "." + digits.Substring(whole, 2) + UNITS[n];
    }
}
