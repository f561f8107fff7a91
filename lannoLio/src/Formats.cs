/*
 * Text helpers: a length-first string comparison, a byte count in binary units, and a duration
 * written as total hours, minutes and seconds.
 */
using System;
using System.Threading;

namespace lannoLio
{
  public static class Formats
  {
    private enum SizeUnit
    {
      B,
      KB,
      MB,
      GB,
      TB,
      PB,
      EB
    }
    
    /// <summary>
    /// Compares length first, then characters in order. Returns true when A is longer, when A has
    /// the higher character at the first difference, or when the strings are equal; "10" against
    /// "9" is true.
    /// </summary>
    public static bool IsSmaller(string A, string B)
    {
      if(A == null || B == null)
        throw new Exception("Cannot compare null string!");
      int MIN_len = A.Length, CurLen = B.Length;

      if(MIN_len != CurLen)
        return MIN_len > CurLen;

      MIN_len = 0;

      while(MIN_len < CurLen)
      {
        if(A[MIN_len] != B[MIN_len])
          return A[MIN_len] > B[MIN_len];
        MIN_len++;
      }

      // not smaller, but equal
      return true;
    }

    /// <summary>
    /// Divides by 1024 while the value is above 1024: 1536 gives "1.5 KB", but exactly 1024 stays
    /// "1024 B".
    /// </summary>
    public static string AbsSize(double Bytes)
    {
      int unit = 0;
      while(Bytes > 1024)
      {
        unit++;
        Bytes/=1024;
      }
      return Math.Round(Bytes, 2).ToString(Thread.CurrentThread.CurrentCulture) + " " + Enum.GetName(typeof(SizeUnit), unit);
    }

    public static string TimeSpanToString(TimeSpan TS)
    {
      // Hours come from TotalHours, so 26 h 5 min 9 s gives "26:05:09". The sign is added by hand
      // because the custom format has none.
      return (TS < TimeSpan.Zero ? "-" : "") + ((int)Math.Abs(TS.TotalHours)).ToString("00", Thread.CurrentThread.CurrentCulture) + TS.ToString(@"\:mm\:ss", Thread.CurrentThread.CurrentCulture);
    }
  }
}
