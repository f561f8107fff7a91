using System;

namespace lannoLio
{
  // One entry of a schedule's BackupTimes: the time of day, the level (-1 is a gbak backup, 0 to 4
  // are nbackup levels) and whether the result goes to FTP and to the file system mirror.
  public struct BackUpInfo
  {
    public TimeSpan TS;
    public int Lvl;
    public bool FTP;
    public bool FS;
  }
}
