/*
 * Builds a midnight DateTime from a slash-separated month/day/year string.
 */
using UnityEngine;
using System;

public static class CustomTimeStringParser {
    public static DateTime ToDateTime(string customServerString)
    {
        // Tokens beyond the third are ignored, and fewer than three throw.
        string[] token = customServerString.Split('/');

        int month = int.Parse(token[0]);
        int day = int.Parse(token[1]);
        int year = int.Parse(token[2]);

        return new DateTime(year, month, day, 0, 0, 0);
    }
}
