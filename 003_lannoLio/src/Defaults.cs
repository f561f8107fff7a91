using System.IO;
using System.Reflection;

namespace lannoLio
{
  // The default places the installer writes: the folder of the assembly plus a fixed name.
  public static class Defaults
  {
    private static string CurrPath
    {
      get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
    }

    public static string GetDefaultGbakDir()
    {
      return CurrPath + @"\GbakArc\";
    }

    public static string GetDefaultNbackupDir()
    {
      return CurrPath + @"\NBackupArc\";
    }

    public static string GetDefaultTempDir()
    {
      return CurrPath + @"\Temp\";
    }

    public static string GetDefaultLogPos()
    {
      return CurrPath + @"\insanity.log";
    }
  }
}
