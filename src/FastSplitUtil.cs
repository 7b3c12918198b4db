/*
 * Splits text at each whole-string separator and keeps the empty pieces between adjacent
 * separators.
 */
using System;

public static class FastSplitUtil
{
    public static string[] FSplit(string text, string separator)
    {
        return text.Split(new string[] { separator }, StringSplitOptions.None);
    }
}
