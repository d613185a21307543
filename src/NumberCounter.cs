using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

/// <summary>
/// Big number helpers: the unit table, percentages of big numbers, and abridged number labels.
/// </summary>
public class NumberCounter : MonoBehaviour
{
    /// <summary>
    /// NUM_K[n].number is 1000^n with its unit, e.g. NUM_K[1] is 1000 "K".
    /// </summary>
    public NumK[] NUM_K;

    /// <summary>
    /// Result of the last Percent_Counter / Percent_Counter_v3 call.
    /// </summary>
    public BigInteger percent_answer;

    void Awake()
    {
        NUM_K = new NumK[BigIntStringfier.UNITS.Length];
        for (int i = 0; i < NUM_K.Length; i++)
        {
            NUM_K[i] = new NumK { number = new BigInteger("1" + new string('0', 3 * i)), unit = BigIntStringfier.UNITS[i] };
        }
        percent_answer = new BigInteger("0");
    }

    /// <summary>
    /// The percent is unit * percent: (x, 1, 30) is 30% of x, (x, 10, 30) is 300%, (x, 100, 2) is 200%.
    /// </summary>
    public BigInteger BigIntPercent(BigInteger value, int unit, BigInteger percent)
    {
        return value * unit * percent / 100;
    }

    public void Percent_Counter(BigInteger value, int unit, int percent)
    {
        percent_answer = BigIntPercent(value, unit, percent);
    }

    public void Percent_Counter_v3(BigInteger value, int unit, ulong percent)
    {
        percent_answer = BigIntPercent(value, unit, new BigInteger((long)percent));
    }

    /// <summary>
    /// Shows the prefix (may be null) and the abridged value in txt.
    /// </summary>
    public void Changer(string prefix, BigInteger value, Text txt)
    {
        txt.text = prefix + BigIntStringfier.Abridge(value);
    }
}
