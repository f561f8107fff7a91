/*
 * Maps backup level numbers to one-character markers and back, and runs the gbak executable to
 * back up or restore a database. Each command line is built with String.Format, and every
 * user-supplied value goes through QuoteArg. CreateGbakBackup lets gbak write the backup and its
 * log directly. CreateCompressedGbakBackup reads gbak's standard output into a temporary file and
 * passes it to FileCompression.CompressStream. Each method returns true only when gbak exits with
 * code 0 (and, for the compressed form, compression returns without throwing); any exception gives
 * false.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Tools.IO;

namespace lannoLio
{
  public static class FbTools
  {
    /// <summary>
    /// Each level from -1 to 4 has its own marker, and every other value gives a space;
    /// CharToString undoes this, so 2 becomes '@' and '@' becomes "2".
    /// </summary>
    public static char LvlToChar( int lvl )
    {
      switch( lvl )
      {
        case ( -1 ):
          return '|';
        case ( 0 ):
          return ')';
        case ( 1 ):
          return '!';
        case ( 2 ):
          return '@';
        case ( 3 ):
          return '#';
        case ( 4 ):
          return '$';
        default:
          return ' ';
      }
    }

    public static string CharToString( char lvl )
    {
      switch( lvl )
      {
        case ( '|' ):
          return "-1";
        case ( ')' ):
          return "0";
        case ( '!' ):
          return "1";
        case ( '@' ):
          return "2";
        case ( '#' ):
          return "3";
        case ( '$' ):
          return "4";
        default:
          // Unknown markers give a single space, the same text LvlToChar uses for unknown levels.
          return " ";
      }
    }

    /// <summary>
    /// Applies the usual Windows argument escaping inside double quotes: a backslash run is doubled
    /// only before a quote or at the end, and the quote gets one more backslash; for example a\"b
    /// becomes "a\\\"b" and C:\dir\ becomes "C:\dir\\".
    /// </summary>
    private static string QuoteArg(string Arg)
    {
      // A null value becomes "", so an empty argument still keeps its place in the command.
      if(Arg == null)
        Arg = "";

      StringBuilder SB = new StringBuilder("\"");
      int Slashes = 0;
      foreach(char Ch in Arg)
      {
        // Backslashes are only counted here, because how many to write depends on the next
        // character.
        if(Ch == '\\')
        {
          Slashes++;
          continue;
        }
        if(Ch == '"')
          SB.Append('\\', Slashes * 2 + 1);
        else
          SB.Append('\\', Slashes);
        Slashes = 0;
        SB.Append(Ch);
      }
      // Doubling the trailing run keeps the closing quote from being read as escaped.
      SB.Append('\\', Slashes * 2);
      SB.Append('"');
      return SB.ToString();
    }

    public static bool CreateGbakBackup(string User, string Pass, string Host, string Path,
                                  string GbakPath, string BackUpPath, bool GC, bool Transportable,
                                  bool ExtToInt, bool IgnoreCheckSum, bool IgnoreLimbo, bool MetadataOnly,
                                  bool Compression, bool HideExec)
    {
      try
      {
        // An empty path returns before anything is deleted; a null path throws, and the catch
        // below turns that into false.
        if(BackUpPath.Length == 0)
          return false;

        // An old backup and its .log (the same path with its extension changed) are deleted so
        // gbak starts fresh.
        if(File.Exists(BackUpPath))
          File.Delete(BackUpPath);
        if(File.Exists(System.IO.Path.ChangeExtension(BackUpPath, ".log")))
          File.Delete(System.IO.Path.ChangeExtension(BackUpPath, ".log"));

        // Each flag becomes a switch or an empty string; Transportable picks -T or -NT, and
        // Compression false adds -E. The database is given as quoted host, colon, quoted path.
        string Command = String.Format(" -B -USER {0} -PASSWORD {1} -Z -V {2} {3} {4} {5} {6} {7} {8} {9}:{10} {11} -Y {12}",
                                        QuoteArg(User), QuoteArg(Pass), ((Transportable) ? "-T" : "-NT"), ((GC) ? "-G" : ""),
                                        ((ExtToInt) ? "-CO" : ""), ((IgnoreCheckSum) ? "-IG" : ""),
                                        ((IgnoreLimbo) ? "-L" : ""), ((MetadataOnly) ? "-M" : ""),
                                        (Compression) ? "" : "-E", QuoteArg(Host), QuoteArg(Path), QuoteArg(BackUpPath),
                                        QuoteArg(System.IO.Path.ChangeExtension(BackUpPath, ".log")));

        ProcessStartInfo PSI = new ProcessStartInfo(GbakPath, Command);
        PSI.CreateNoWindow = true;
        PSI.ErrorDialog = false;
        if(HideExec)
          PSI.WindowStyle = ProcessWindowStyle.Hidden;
        else
          PSI.WindowStyle = ProcessWindowStyle.Normal;
        // WaitForExit blocks the caller until gbak finishes.
        Process PR = System.Diagnostics.Process.Start(PSI);
        PR.WaitForExit();
        return PR.ExitCode == 0;
      }
      catch {}

      return false;
    }

    public static bool CreateCompressedGbakBackup(string User, string Pass, string Host, string Path,
                                                  string GbakPath, string BackUpPath, bool GC, bool Transportable,
                                                  bool ExtToInt, bool IgnoreCheckSum, bool IgnoreLimbo, bool MetadataOnly,
                                                  bool Compression, int dictionary, int posStateBits, int litContextBits,
                                                  int litPosBits, int algorithm, int numFastBytes, string mf, LZMA_Progressbar LZMAP)
    {
      try
      {
        if(BackUpPath.Length == 0)
          return false;

        if(File.Exists(BackUpPath))
          File.Delete(BackUpPath);
        if(File.Exists(System.IO.Path.ChangeExtension(BackUpPath, ".log")))
          File.Delete(System.IO.Path.ChangeExtension(BackUpPath, ".log"));

        // gbak's output is kept in a temporary file beside the backup, which is gone once closed.
        Stream MS = new FileStream(BackUpPath + ".tmp", FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);

        // "stdout" replaces the backup path, so the backup arrives on standard output while the
        // log still goes to the .log file.
        string Command = String.Format(" -B -USER {0} -PASSWORD {1} -Z -V {2} {3} {4} {5} {6} {7} {8} {9}:{10} {11} -Y {12}",
                                        QuoteArg(User), QuoteArg(Pass), ((Transportable) ? "-T" : "-NT"), ((GC) ? "-G" : ""),
                                        ((ExtToInt) ? "-CO" : ""), ((IgnoreCheckSum) ? "-IG" : ""),
                                        ((IgnoreLimbo) ? "-L" : ""), ((MetadataOnly) ? "-M" : ""),
                                        (Compression) ? "" : "-E", QuoteArg(Host), QuoteArg(Path), "stdout",
                                        QuoteArg(System.IO.Path.ChangeExtension(BackUpPath, ".log")));
        ProcessStartInfo PSI = new ProcessStartInfo(GbakPath, Command);
        PSI.CreateNoWindow = true;
        PSI.ErrorDialog = false;
        PSI.WindowStyle = ProcessWindowStyle.Hidden;
        PSI.RedirectStandardOutput = true;
        // Redirecting standard output requires UseShellExecute to be false.
        PSI.UseShellExecute = false;

        Process PR = System.Diagnostics.Process.Start(PSI);
        // 4 MiB (4 × 1024 × 1024) per read.
        byte[] buff = new byte[4194304];
        int read = 0;
        // The pipe is drained while gbak runs; an empty read waits 100 ms before trying again.
        while(!PR.HasExited)
        {
          read = PR.StandardOutput.BaseStream.Read(buff, 0, buff.Length);
          if(read == 0)
          {
            Thread.Sleep(100);
            continue;
          }
          MS.Write(buff, 0, read);
        }
        // Output still in the pipe after gbak exits is read until the stream ends.
        while((read = PR.StandardOutput.BaseStream.Read(buff, 0, buff.Length)) > 0)
          MS.Write(buff, 0, read);
        // Disposing the stream deletes the temporary file because of DeleteOnClose, so no backup
        // file is left.
        if(PR.ExitCode != 0)
        {
          MS.Dispose();
          return false;
        }

        // The compressed result is written to BackUpPath using the caller's LZMA settings and
        // progress bar; disposing afterwards removes the temporary file.
        FileCompression.CompressStream(MS, BackUpPath, dictionary, posStateBits, litContextBits, litPosBits, algorithm, numFastBytes, mf, LZMAP);
        MS.Dispose();
        System.GC.Collect();
        System.GC.Collect();
        System.GC.Collect();
        return true;
      }
      catch(Exception e)
      {
        // Unlike the other methods, this one logs the exception with a timestamp before returning
        // false.
        FileTools.WriteLineToFile(e.ToString(), "C:\\debug.log", false);
      }

      return false;
    }

    /// <summary>
    /// Ovr picks -REP over -C, and PageSize goes after -P. The format puts the backup file ({11})
    /// before the host:path target. No log is written and no files are deleted first.
    /// </summary>
    public static bool RestoreGbakBackup(string User, string Pass, string Host, string Path,
                                  string GbakPath, string BackUpPath, bool Ovr, bool DeactivateIndexes,
                                  bool NoShadows, bool NoValidity, bool OneAtTime, bool UseAllSpace,
                                  int PageSize, bool HideExec)
    {
      try
      {
        if(BackUpPath.Length == 0)
          return false;
        
        string Command = String.Format(" -R -USER {0} -PASSWORD {1} -Z -V {2} {3} {4} {5} {6} {7} -P {8} {11} {9}:{10}",
                                       QuoteArg(User), QuoteArg(Pass), ((Ovr) ? "-REP" : "-C"), ((DeactivateIndexes) ? "-I" : ""),
                                       ((NoShadows) ? "-K" : ""), ((NoValidity) ? "-N" : ""), ((OneAtTime) ? "-O" : ""),
                                       ((UseAllSpace) ? "-USE_" : ""), PageSize.ToString(), QuoteArg(Host), QuoteArg(Path), QuoteArg(BackUpPath));

        ProcessStartInfo PSI = new ProcessStartInfo(GbakPath, Command);
        PSI.CreateNoWindow = true;
        PSI.ErrorDialog = false;

        if(HideExec)
          PSI.WindowStyle = ProcessWindowStyle.Hidden;
        else
          PSI.WindowStyle = ProcessWindowStyle.Normal;

        // Success means gbak exited with code 0.
        Process PR = Process.Start(PSI);
        PR.WaitForExit();
        return PR.ExitCode == 0;
      }
      catch { }

      return false;
    }
  }
}
