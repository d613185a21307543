/*
 * Holds shared string names, such as the one for gold currency.
 */
using UnityEngine;

public class SaveName {

    //currency
    public static string gold = "gold";
}
