using System;
using System.IO;
using KellermanSoftware.SharpZipWrapper;
using lannoLio;
using Xunit;

// lannoLio as the forms and the worker call it.
public class LibraryTests
{
    /// <summary>
    /// The host and port in the one string that FbTools' gbak calls take; the port is the one
    /// TestEnv connects to.
    /// </summary>
    const string Host = "127.0.0.1/3050";

    [Fact]
    public void LzmaFileComesBackByteForByteWithTheWorkersProperties()
    {
        string Dir = TestEnv.NewDir();
        byte[] Data = new byte[300000];
        new Random(7).NextBytes(Data);
        // Random bytes barely compress, so the zeroed first third is what lets the archive come
        // out smaller than the input at the size check below.
        Array.Clear(Data, 0, 100000);
        File.WriteAllBytes(Dir + "in.fbk", Data);
        // The same values the scheduled test reads back from the header: 23 is the dictionary
        // exponent, giving 1 << 23.
        object[] Properties = { 23, 2, 3, 0, 1, 128, "bt4", false };
        LZMA_Progressbar Progress = new LZMA_Progressbar();

        FileCompression.CompressFile(Dir + "in.fbk", Dir + "in.lzma", Properties, Progress);
        FileCompression.DecompressFile(Dir + "in.lzma", Dir + "out.fbk", null);

        Assert.Equal(Data, File.ReadAllBytes(Dir + "out.fbk"));
        // Every one of the 300000 input bytes must have passed through the progress object.
        Assert.Equal(Data.Length, Progress.InBytes);
        Assert.True(new FileInfo(Dir + "in.lzma").Length < Data.Length);

        // A missing input is an error for the caller, not an empty archive.
        Assert.ThrowsAny<IOException>(() => FileCompression.CompressFile(Dir + "gone.fbk", Dir + "gone.lzma", Properties, null));
        // The overload without properties and progress must fail the same way.
        Assert.ThrowsAny<IOException>(() => FileCompression.CompressFile(Dir + "gone.fbk", Dir + "gone.lzma"));
    }

    [Fact]
    public void LimitDirSizeRemovesTheOldestBackupSetsFirst()
    {
        string Dir = TestEnv.NewDir();
        for (int i = 1; i <= 3; i++)
        {
            File.WriteAllBytes(Dir + "db-" + i + ".zip", new byte[1000]);
            File.WriteAllBytes(Dir + "db-" + i + ".info", new byte[100]);
            // Mono takes the earlier of the change and write times as the creation time.
            File.SetLastWriteTime(Dir + "db-" + i + ".zip", DateTime.Now.AddHours(i - 10));
            // The info file gets the zip's age, so each set is judged as a whole: db-1 is 9 hours
            // old, db-2 8 and db-3 7.
            File.SetLastWriteTime(Dir + "db-" + i + ".info", DateTime.Now.AddHours(i - 10));
        }

        // 3300 bytes now and 1000 expected: two sets must go to stay within 2500.
        FileTools.LimitDirSize(Dir, 2500, 0, "B");

        // A set goes with its zip and info files together, never one without the other.
        Assert.False(File.Exists(Dir + "db-1.zip") || File.Exists(Dir + "db-1.info"));
        Assert.False(File.Exists(Dir + "db-2.zip") || File.Exists(Dir + "db-2.info"));
        Assert.True(File.Exists(Dir + "db-3.zip") && File.Exists(Dir + "db-3.info"));
    }

    [Fact]
    public void APreviousLevelIsOlderThanTheCurrentFileAndAMissingFileIsNotHashed()
    {
        string Dir = TestEnv.NewDir();
        Directory.CreateDirectory(Dir + "lvl0");
        Directory.CreateDirectory(Dir + "lvl1");
        File.WriteAllBytes(Dir + "lvl1/db-Lvl-1-1-1.zip", new byte[10]);
        File.WriteAllBytes(Dir + "lvl0/db-Lvl-0-2.zip", new byte[10]);
        // Ages the level 1 file two hours, so the level 0 file, written just now, is the newer
        // one.
        File.SetLastWriteTime(Dir + "lvl1/db-Lvl-1-1-1.zip", DateTime.Now.AddHours(-2));
        // The only level 0 was made after the level 1 file: it is not its base.
        Assert.Equal("n/a", FileTools.GetPreviousFile(Dir + "lvl0", Dir + "lvl1/db-Lvl-1-1-1.zip"));

        // Run on a task so that a hang fails after 10 seconds instead of blocking the run; a
        // failure reaches Wait as an AggregateException.
        System.Threading.Tasks.Task<string> Hash = System.Threading.Tasks.Task.Run(() => Hashes.MD5_File(Dir + "gone.zip"));
        Assert.ThrowsAny<Exception>(() => Hash.Wait(10000));
    }

    /// <summary>
    /// Restores into a database named after the .fbk, so two restores in one test do not meet the
    /// same file.
    /// </summary>
    static void AssertRestores(string Dir, string Fbk, string[] Rows)
    {
        string Db = Dir + Path.GetFileNameWithoutExtension(Fbk) + "-restored.fdb";
        Assert.True(FbTools.RestoreGbakBackup(TestEnv.User, TestEnv.Pass, Host, Db, TestEnv.Gbak, Fbk, false, false, false, false, false, false, 8192, true));
        Assert.Equal(Rows, TestEnv.Names(Db));
    }

    [Fact]
    public void GbakBackupPackedAsZipOrLzmaRestoresWithTheSameRows()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.CreateDatabase(Dir + "src.fdb", "alpha", "beta");
        Directory.CreateDirectory(Dir + "arc");
        Directory.CreateDirectory(Dir + "unzip");

        // As GbakBackUp: gbak into the temp folder, then "name.*" into the ZIP, or the .fbk into LZMA.
        Assert.True(FbTools.CreateGbakBackup(TestEnv.User, TestEnv.Pass, Host, Dir + "src.fdb", TestEnv.Gbak, Dir + "db.fbk",
                                             true, true, false, false, false, false, true, true));
        // gbak's verbose log is written next to the backup as db.log and must have run to the end.
        Assert.Contains("closing file", File.ReadAllText(Dir + "db.log"));
        // The archive sits in arc/, so "db.*" takes db.fbk and db.log but never the zip being
        // written.
        new ZipHelper().AddFilesToZip(Dir + "arc/db.zip", Dir, "db.*", false, "", 6);
        // The overload with loose properties, given the same values as the array form.
        FileCompression.CompressFile(Dir + "db.fbk", Dir + "arc/db.lzma", 23, 2, 3, 0, 1, 128, "bt4", null);

        new ZipHelper().ExtractFilesFromZip(Dir + "arc/db.zip", Dir + "unzip", "");
        // The log travels in the ZIP alongside the backup.
        Assert.True(File.Exists(Dir + "unzip/db.log"));
        AssertRestores(Dir, Dir + "unzip/db.fbk", new[] { "alpha", "beta" });
        FileCompression.DecompressFile(Dir + "arc/db.lzma", Dir + "unlzma.fbk", null);
        AssertRestores(Dir, Dir + "unlzma.fbk", new[] { "alpha", "beta" });
    }

    [Fact]
    public void OnTheFlyLzmaBackupRestoresAndItsInfoLineDescribesIt()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.CreateDatabase(Dir + "src.fdb", "gamma");
        // A fixed start, so the date in the info line is known text.
        DateTime Start = new DateTime(2026, 1, 2, 3, 4, 5);

        Assert.True(FbTools.CreateCompressedGbakBackup(TestEnv.User, TestEnv.Pass, Host, Dir + "src.fdb", TestEnv.Gbak, Dir + "fly.lzma",
                                                       true, true, false, false, false, false, true, 23, 2, 3, 0, 1, 128, "bt4", new LZMA_Progressbar()));
        // One day and 75 seconds, which the info line must show as 24:01:15: hours are not wrapped
        // at 24.
        FileTools.CreateBackupInfo(Dir + "fly.lzma", Start, TimeSpan.FromSeconds(75) + TimeSpan.FromDays(1));

        FileCompression.DecompressFile(Dir + "fly.lzma", Dir + "fly.fbk", null);
        AssertRestores(Dir, Dir + "fly.fbk", new[] { "gamma" });
        // gbak's failures give false: a wrong password, and a restore onto an existing database.
        Assert.False(FbTools.CreateCompressedGbakBackup(TestEnv.User, "wrong", Host, Dir + "src.fdb", TestEnv.Gbak, Dir + "no.lzma",
                                                        true, true, false, false, false, false, true, 23, 2, 3, 0, 1, 128, "bt4", new LZMA_Progressbar()));
        Assert.False(FbTools.CreateGbakBackup(TestEnv.User, "wrong", Host, Dir + "src.fdb", TestEnv.Gbak, Dir + "no.fbk",
                                              true, true, false, false, false, false, true, true));
        Assert.False(FbTools.RestoreGbakBackup(TestEnv.User, TestEnv.Pass, Host, Dir + "src.fdb", TestEnv.Gbak, Dir + "fly.fbk",
                                               false, false, false, false, false, false, 8192, true));
        // The info line is path|length|start|duration|MD5|; Trim drops the line end.
        Assert.Equal(Dir + "fly.lzma|" + new FileInfo(Dir + "fly.lzma").Length + "|02.01.2026 03:04:05|24:01:15|" + Hashes.MD5_File(Dir + "fly.lzma") + "|",
                     File.ReadAllText(Dir + "fly.info").Trim());
    }

    [Fact]
    public void FtpUploadArrivesWithTheSameBytesAndARefusedLoginGivesFalse()
    {
        string Dir = TestEnv.NewDir();
        // A fresh name each run, since the FTP root is shared between runs.
        string Name = Guid.NewGuid().ToString("N") + ".zip";
        byte[] Data = new byte[200000];
        new Random(3).NextBytes(Data);
        File.WriteAllBytes(Dir + Name, Data);
        FileInfo FI = new FileInfo(Dir + Name);

        // With the progress window, as UploadFTP calls it.
        Assert.True(FileTools.UploadViaFtp("127.0.0.1:2121", "insanity", "insanity", ref FI, 0, true));
        Assert.Equal(Data, File.ReadAllBytes(Path.Combine(TestEnv.FtpRoot, Name)));

        Assert.False(FileTools.UploadViaFtp("127.0.0.1:2121", "insanity", "wrong", ref FI, 1, false));
        Assert.False(FileTools.UploadViaFtp("127.0.0.1:2121", "insanity", "wrong", ref FI, 0, true));

        // A password with characters that an address reserves.
        Directory.CreateDirectory(Dir + "srv");
        // A server of its own on 2122 with its root in this test's folder, so the other server's
        // account stays as it is.
        System.Diagnostics.Process Server = System.Diagnostics.Process.Start("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 2122 -w -d " + Dir + "srv -u insanity -P in#sa@n/ity");
        try
        {
            // WaitFor does not fail on timeout; a server that never comes up shows as a failed
            // upload below.
            TestEnv.WaitFor(() => { try { new System.Net.Sockets.TcpClient("127.0.0.1", 2122).Close(); return true; } catch { return false; } }, 10);
            Assert.True(FileTools.UploadViaFtp("127.0.0.1:2122", "insanity", "in#sa@n/ity", ref FI, 0, false));
            Assert.Equal(Data, File.ReadAllBytes(Dir + "srv/" + Name));
        }
        finally
        {
            // Killed in finally so that a failed assertion does not leave port 2122 taken for the
            // next run.
            Server.Kill();
        }
    }
}
