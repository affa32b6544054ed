/*
 * Converts between separated text and lists of strings, ints and uints. The parsers split on the
 * separator and drop the trailing empty entry that ends ListToString's output.
 */
using System;
using System.Collections.Generic;
using System.Text;

public static class CommonFunction
{
    /// <summary>
    /// Every value is followed by the separator, so [1, 2] gives "1,2," and an empty list gives an
    /// empty string.
    /// </summary>
    public static string ListToString(List<int> strlist, char factor = ',')
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < strlist.Count; i++)
        {
            sb.Append(strlist[i].ToString());
            sb.Append(factor);
        }
        return sb.ToString();
    }

    public static List<string> ToStringList(string str, char factor = ',')
    {
        List<string> newlist = new List<string>();
        string[] separators = str.Split(factor);

        newlist.AddRange(separators);
        // Only the last entry is dropped when empty: "a,,b," gives a, an empty entry, and b, while
        // an empty input gives an empty list.
        if (string.IsNullOrEmpty(newlist[newlist.Count - 1]))
        {
            newlist.RemoveAt(newlist.Count - 1);
        }

        return newlist;
    }

    public static List<int> ToIntList(string str, char factor = ',')
    {
        List<int> newlist = new List<int>();
        List<string> strlist = ToStringList(str, factor);

        if (strlist != null && strlist.Count > 0)
        {
            int c = strlist.Count;
            for (int i = 0; i < c; i++)
            {
                // Empty entries are skipped; any other entry that is not an integer makes
                // int.Parse throw.
                if (string.IsNullOrEmpty(strlist[i]))
                    continue;

                int v = int.Parse(strlist[i]);
                newlist.Add(v);
            }
        }
        return newlist;
    }

    public static List<uint> ToUintList(string str, char factor = ',')
    {
        List<uint> newlist = new List<uint>();
        List<string> strlist = ToStringList(str, factor);

        if (strlist != null && strlist.Count > 0)
        {
            int c = strlist.Count;
            for (int i = 0; i < c; i++)
            {
                if (string.IsNullOrEmpty(strlist[i]))
                    continue;
                uint v = uint.Parse(strlist[i]);
                newlist.Add(v);
            }
        }
        return newlist;
    }
}
