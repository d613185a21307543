using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Reads a CSV file from Resources: the first line holds the headers, each further line is one row.
/// </summary>
public static class CSVReader
{
    static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
    static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    static char[] TRIM_CHARS = { '\"' };

    /// <summary>
    /// Values become int if they read as an int, float if they read as a float, else string.
    /// </summary>
    public static List<Dictionary<string, object>> Read(string file)
    {
        var list = new List<Dictionary<string, object>>();
        foreach (var row in Read_Text(file))
        {
            var entry = new Dictionary<string, object>();
            foreach (var cell in row)
            {
                object final_value = cell.Value;
                int n;
                float f;
                if (int.TryParse(cell.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                {
                    final_value = n;
                }
                else if (float.TryParse(cell.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    final_value = f;
                }
                entry[cell.Key] = final_value;
            }
            list.Add(entry);
        }
        return list;
    }

    /// <summary>
    /// The same rows with every value kept as text (big numbers and language strings).
    /// A line whose first cell is empty is skipped; quotes around a cell are removed.
    /// </summary>
    public static List<Dictionary<string, string>> Read_Text(string file)
    {
        var list = new List<Dictionary<string, string>>();
        TextAsset data = Resources.Load<TextAsset>(file);

        var lines = Regex.Split(data.text, LINE_SPLIT_RE);
        if (lines.Length <= 1) return list;

        var header = Regex.Split(lines[0], SPLIT_RE);
        for (var i = 1; i < lines.Length; i++)
        {
            var values = Regex.Split(lines[i], SPLIT_RE);
            if (values.Length == 0 || values[0] == "") continue;

            var entry = new Dictionary<string, string>();
            for (var j = 0; j < header.Length && j < values.Length; j++)
            {
                entry[header[j]] = values[j].TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS);
            }
            list.Add(entry);
        }
        return list;
    }
}
