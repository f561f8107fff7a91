/*
 * File helpers for backup housekeeping: a .info record for each backup, timestamped log lines, FTP
 * upload with retries, a directory-size limit, and a lookup of the previous backup of a set.
 * LimitDirSize combines GetDirSize, FutureSize (through GetBiggestFile) and GetOldestFile. Two
 * single-count semaphores each serialise one writer across threads.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Tools.IO;

namespace lannoLio
{
  public static class FileTools
  {
    /// <summary>
    /// These are separate semaphores, so CreateBackupInfo can call WriteLineToFile while holding
    /// its own without waiting on itself.
    /// </summary>
    static Semaphore WriteLineSemaphore = new Semaphore(1, 1), CreateBackupInfoSemaphore = new Semaphore(1, 1);

    public static void CreateBackupInfo(string Backup, DateTime StartTime, TimeSpan TS)
    {
      CreateBackupInfoSemaphore.WaitOne();
      try
      {
        string Info = Backup;
        FileInfo F = new FileInfo(Info);

        // The record reads path|length|start as dd.MM.yyyy HH:mm:ss|duration such as
        // 01:05:09|MD5|. It is appended raw to the file with the .info extension. Any failure is
        // swallowed, and the semaphore is still released.
        Info += "|" + F.Length.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) + "|"
        + StartTime.ToString("dd.MM.yyyy HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture) + "|"
        + Formats.TimeSpanToString(TS) + "|" + Hashes.MD5_File(Backup) + "|";

        FileTools.WriteLineToFile(Info, Path.ChangeExtension(Backup, ".info"), true);
      }
      catch {}
      finally { CreateBackupInfoSemaphore.Release(); }
    }

    /// <summary>
    /// Makes RetriesOnErr + 1 attempts (2 gives 3) and returns true on the first that succeeds. Any
    /// exception moves on to the next attempt. The file goes to the server root under FI.Name, with
    /// the escaped credentials placed in the URI.
    /// </summary>
    public static bool UploadViaFtp( string Server, string User, string Pass, ref FileInfo FI, int RetriesOnErr, bool ShowProgress )
    {
      if(RetriesOnErr < 0)
        throw new ArgumentException("Cannot retry to upload NEGATIVE times!");

      if(FI == null)
        throw new Exception("FI is not set to an insance of a FileInfo class!");

      FI.Refresh();
      if(!FI.Exists)
        throw new IOException("Cannot upload a non-existring file!");

      for( int Fail = 0; Fail <= RetriesOnErr; Fail++)
      {
        try
        {
          using( WebClient C = new WebClient())
          {
            if(ShowProgress)
            {
              // The upload runs asynchronously behind a modal progress dialog. An error it records
              // is rethrown so the retry loop sees it, and the dialog is closed before rethrowing.
              ShowFtpUploadProgress F = new ShowFtpUploadProgress();
              try
              {
                C.UploadProgressChanged += F.UploadProgressChanged;
                C.UploadFileCompleted += F.UploadFileCompleted;
                // The path shown to the user leaves out the credentials.
                F.FullPathToFile = String.Format(Thread.CurrentThread.CurrentCulture, "ftp://{0}/{1}", Server, FI.Name);
                C.UploadFileAsync(new Uri(String.Format(Thread.CurrentThread.CurrentCulture, "ftp://{0}:{1}@{2}/{3}", Uri.EscapeDataString(User), Uri.EscapeDataString(Pass), Server, FI.Name)),
                                  FI.FullName);
                F.ShowDialog();
                if(F.Error != null)
                  throw F.Error;
              }
              catch { F.Close(); throw; }
            }
            else
              C.UploadFile(String.Format(Thread.CurrentThread.CurrentCulture, "ftp://{0}:{1}@{2}/{3}", Uri.EscapeDataString(User), Uri.EscapeDataString(Pass), Server, FI.Name),
                           FI.FullName);
          }
          return true;
        }
        catch { continue; }
      }// for Fail == 0 ...

      return false;
    }// UploadViaFtp

    /// <summary>
    /// Sums the sizes of files in all subdirectories; Directory.GetFiles throws if Dir does not
    /// exist.
    /// </summary>
    public static long GetDirSize( string Dir )
    {
      long Size = 0;

      FileInfo F;
      foreach( string s in Directory.GetFiles(Dir, "*.*", SearchOption.AllDirectories))
      {
        F = new FileInfo(s);
        Size += F.Length;
      }

      return Size;
    }

    /// <summary>
    /// Starts from a FileInfo for a fixed path, replaces it with the first file listed, then keeps
    /// the one with the earliest UTC creation time. Null is returned when the chosen entry does not
    /// exist on disk.
    /// </summary>
    public static FileInfo GetOldestFile( string Dir )
    {
      FileInfo F = new FileInfo("C:\\fal_koito_nikoga_nqma_da_prosy6testvuva");

      foreach(string s in Directory.GetFiles(Dir, "*.*", SearchOption.AllDirectories))
      {
        F = new FileInfo(s);
        break;
      }

      FileInfo F1;
      foreach(string s in Directory.GetFiles(Dir, "*.*", SearchOption.AllDirectories))
      {
        F1 = new FileInfo(s);
        if(F1.CreationTimeUtc < F.CreationTimeUtc)
          F = F1;
      }

      if(!F.Exists)
        return null;
      return F;
    }

    /// <summary>
    /// Chosen the same way as GetOldestFile, but by length; on a tie the file listed first is kept.
    /// </summary>
    public static FileInfo GetBiggestFile(string Dir)
    {
      FileInfo BiggestFile = new FileInfo("C:\\fal_koito_nikoga_nqma_da_prosy6testvuva");

      foreach(string s in Directory.GetFiles(Dir, "*.*", SearchOption.AllDirectories))
      {
        BiggestFile = new FileInfo(s);
        break;
      }

      FileInfo F1;
      foreach(string s in Directory.GetFiles(Dir, "*.*", SearchOption.AllDirectories))
      {
        F1 = new FileInfo(s);
        if(F1.Length > BiggestFile.Length)
          BiggestFile = F1;
      }

      if(!BiggestFile.Exists)
        return null;
      return BiggestFile;
    }

    /// <summary>
    /// Appends one line, prefixed with the local time and " : " unless RawLine is set. Errors are
    /// swallowed and the result is always true.
    /// </summary>
    public static bool WriteLineToFile( string Line, string File, bool RawLine)
    {
      WriteLineSemaphore.WaitOne();
      try
      {
        using(StreamWriter SW = new StreamWriter(File, true))
        {
          if(RawLine)
            SW.WriteLine(Line);
          else
            SW.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture) + " : " + Line);
          SW.Flush();
          SW.Close();
        }
      }
      catch {}
      finally { WriteLineSemaphore.Release(); }

      return true;
    }

    /// <summary>
    /// Deletes groups of files until the current size plus the predicted next backup fits in Size.
    /// For example, with a 100 MB limit, 90 MB used and 20 MB predicted, 110 &gt; 100, so the
    /// oldest group goes.
    /// </summary>
    public static void LimitDirSize(string Dir, long Size, int ExpectedInc, string ExpectedIncType)
    {
      long CurrentSize = GetDirSize(Dir);
      // The prediction is computed once, before any deletion.
      long FS = FutureSize(ExpectedInc, ExpectedIncType, Dir);

      while((CurrentSize+FS) > Size)
      {
        FileInfo F = GetOldestFile(Dir);
        if( F == null )
          return;
        // Every file in the oldest file's directory with the same base name is deleted, such as
        // its .lzma, .log and .info. CurrentSize is reduced by each deleted file instead of
        // scanning the directory again.
        foreach(string S in Directory.GetFiles(F.DirectoryName, Path.GetFileNameWithoutExtension(F.Name) + ".*"))
        {
          try
          {
            F = new FileInfo(S);
            CurrentSize-= F.Length;
            F.Delete();            
          }
          catch {}
        }
      }
    }

    /// <summary>
    /// Predicts the next file size from the biggest existing one: 50 MB with "%" and 10 gives 55
    /// MB, using integer arithmetic. KB and MB are multiplied as long. An unknown type gives the
    /// biggest size unchanged, and an empty directory gives 0.
    /// </summary>
    public static long FutureSize( int ExpectedInc, string ExpectedIncType, string Dir)
    {
      long FileSize = 0;
      FileInfo biggest = GetBiggestFile(Dir);
      if(biggest == null)
        return 0;
      FileSize = biggest.Length;

      switch(ExpectedIncType)
      {
        case("%") : 
          return FileSize * (100 + ExpectedInc) / 100;
        case("B") :
          return FileSize+(ExpectedInc);
        case("KB") :
          return FileSize+(ExpectedInc*1024L);
        case("MB") :
          return FileSize+(ExpectedInc*1024L*1024);
      }

      return FileSize;
    }

    public static string GetPreviousFile(string Dir, string CurrentFile)
    {
      try
      {
        FileInfo CurrentFi = new FileInfo(CurrentFile);
        FileInfo PreviousFi = null;
        // The base name is the part before "Lvl". A name without "Lvl" makes Substring throw, and
        // the catch then returns "n/a".
        string BaseName = CurrentFi.Name.Substring(0, CurrentFi.Name.IndexOf("Lvl"));

        foreach(string S in Directory.GetFiles(Dir, BaseName + "*.*", SearchOption.TopDirectoryOnly))
        {
          if(Path.GetExtension(S).Equals(".info"))
            continue;
          FileInfo CandidateFi = new FileInfo(S);
          // Keeps the newest non-.info file with this base name that was created strictly before
          // the current file and ends in .zip, .lzma or .nbk.
          if(PreviousFi == null || CandidateFi.CreationTime > PreviousFi.CreationTime)
          {
            if(CurrentFi.CreationTime > CandidateFi.CreationTime)
            {
              if(CandidateFi.Extension.Equals(".zip") || CandidateFi.Extension.Equals(".lzma") || CandidateFi.Extension.Equals(".nbk"))
                PreviousFi = CandidateFi;
            }
          }
        }
        // "n/a" is what RestoreNBackup shows for a level that has no file.
        return PreviousFi == null ? "n/a" : PreviousFi.FullName;
      }
      catch
      {
        return "n/a";
      }
    }
  }
}
