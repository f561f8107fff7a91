using System.IO;
using System.Reflection;

namespace lannoLio
{
  // The default places the installer writes: the folder of the assembly plus a fixed name.
  public static class Defaults
  {
    /// <summary>
    /// This is the folder of the lannoLio assembly, not the working directory.
    /// </summary>
    private static string CurrPath
    {
      get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
    }

    public static string GetDefaultGbakDir()
    {
      // The trailing separator lets callers append a file name directly.
      return CurrPath + Path.DirectorySeparatorChar + "GbakArc" + Path.DirectorySeparatorChar;
    }

    public static string GetDefaultNbackupDir()
    {
      return CurrPath + Path.DirectorySeparatorChar + "NBackupArc" + Path.DirectorySeparatorChar;
    }

    public static string GetDefaultTempDir()
    {
      return CurrPath + Path.DirectorySeparatorChar + "Temp" + Path.DirectorySeparatorChar;
    }

    public static string GetDefaultLogPos()
    {
      return Path.Combine(CurrPath, "insanity.log");
    }
  }
}
