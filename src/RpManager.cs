/*
 * Keeps two saved counters: rp as a big integer stored in PlayerPrefs as decimal text, and ms as a
 * plain int. Each setter saves at once. Awake loads rp, or 0 if it was never saved, and loads ms
 * through GameManager.Load_Int_v2 straight into the backing field.
 */
using Keiwando.BigInteger;
using UnityEngine;

/// <summary>rp (paid by rebirths and quests) and ms, both saved.</summary>
public class RpManager : MonoBehaviour
{
    public string rp_savename = "rp";
    public string ms_savename = "ms";

    private BigInteger _rp = new BigInteger(0);
    public BigInteger rp
    {
        get { return _rp; }
        set
        {
            _rp = value;
            PlayerPrefs.SetString(rp_savename, _rp.ToString());
        }
    }

    private int _ms;
    public int ms
    {
        get { return _ms; }
        set
        {
            _ms = value;
            PlayerPrefs.SetInt(ms_savename, _ms);
        }
    }

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
        rp = new BigInteger(PlayerPrefs.HasKey(rp_savename) ? PlayerPrefs.GetString(rp_savename) : "0");
        gm.Load_Int_v2(ref ms_savename, ref _ms, 0);
    }
}
