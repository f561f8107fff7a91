using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using KellermanSoftware.SharpZipWrapper;
using lannoLio;
using Microsoft.Win32;
using Xunit;

// Setup, the service's start and the InsanityWorker's scheduled work.
public class ServiceTests
{
    const string Schedule = TestEnv.InsanityKey + @"\schedules\db";

    [Fact]
    public void InstallerWritesTheDefaultsAndTheServiceLoadsThem()
    {
        string Kept = TestEnv.NewDir();
        // Removes the whole tree, so the installer sees no earlier settings; false means no error
        // when it is absent.
        Registry.LocalMachine.DeleteSubKeyTree(@"software\callaren", false);
        // Set beforehand to prove that the installer keeps a BackupDir it finds.
        Registry.LocalMachine.CreateSubKey(TestEnv.InsanityKey).SetValue("BackupDir", Kept);

        string Here = Path.GetDirectoryName(typeof(InsanityInstaller).Assembly.Location);
        // Deleted first, so the check below proves the installer made them.
        foreach (string Made in new[] { "/NBackupArc", "/Temp" })
            if (Directory.Exists(Here + Made))
                Directory.Delete(Here + Made, true);

        // Invoked by reflection, since the method is not public.
        TestEnv.Call(new InsanityInstaller(), "InitialAutoConfig");

        // The dialogs write into the folders before the service has ever run.
        Assert.True(Directory.Exists(Here + "/NBackupArc") && Directory.Exists(Here + "/Temp"));
        using (RegistryKey K = Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey))
        {
            Assert.Equal("2.0.0", K.GetValue("ConfigVersion"));
            Assert.Equal(Kept, K.GetValue("BackupDir"));
            Assert.Equal(Here + "/NBackupArc/", K.GetValue("N_BackupDir"));
            Assert.Equal(Here + "/gbak.exe", K.GetValue("GbakPos"));
            Assert.NotNull(K.OpenSubKey("schedules"));
        }
        // Loading must succeed on nothing but what the installer wrote.
        Assert.True(InsanityWorker.LoadStaticConfig());
        Assert.Equal(Here + "/insanity.log", InsanityWorker.LogPos);
    }

    // A schedule of "HH:mm:ss", level + 1 (0 is gbak), FTP and FS flag entries for a local database.
    static void WriteSchedule(string Db, params string[] Entries)
    {
        using (RegistryKey K = Registry.LocalMachine.CreateSubKey(Schedule))
        {
            K.SetValue("ConfigVer", 1);
            K.SetValue("FbHost", "127.0.0.1/3050");
            K.SetValue("FbPath", Db);
            K.SetValue("FbUser", TestEnv.User);
            // Encrypted with the same key as the worker's settings, so it can be decrypted back.
            K.SetValue("FbPass", Security.EncryptStr(TestEnv.Pass, TestEnv.Key));
            K.SetValue("Alias", "db");
            // Entries are joined with no separator, so each must be exactly 11 characters;
            // anything left over breaks the whole schedule.
            K.SetValue("BackupTimes", string.Concat(Entries));
        }
    }

    static string In(int Seconds)
    {
        return DateTime.Now.AddSeconds(Seconds).ToString("HH:mm:ss");
    }

    [Fact]
    public void ScheduledGbakBackupsAreArchivedMirroredAndReportedBySyslog()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "one", "two");
        Directory.CreateDirectory(Dir + "mirror");
        InsanityWorker W;
        // Port 0 lets the system pick a free port, which is then written into the settings.
        using (UdpClient Syslog = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            using (RegistryKey K = Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey, true))
            {
                K.SetValue("FS_MirrorPath", Dir + "mirror/");
                K.SetValue("SyslogHost", "127.0.0.1");
                K.SetValue("SyslogPort", ((IPEndPoint)Syslog.Client.LocalEndPoint).Port);
                K.SetValue("SyslogVerbosity", 3);
            }
            // Two LZMA backups in one run, the first copied to the mirror.
            WriteSchedule(Dir + "src.fdb", In(4) + "001", In(18) + "000");
            Assert.True(InsanityWorker.LoadStaticConfig());
            W = new InsanityWorker(Schedule);
            try
            {
                // WaitFor does not fail on timeout; a missing second backup shows in the checks
                // that follow.
                TestEnv.WaitFor(() => File.Exists(Dir + "GbakArc/db/db-2.info"), 60);
            }
            finally
            {
                TestEnv.StopWorker(W);
            }

            // A missing datagram then throws after a second instead of blocking the test.
            Syslog.Client.ReceiveTimeout = 1000;
            IPEndPoint From = null;
            Assert.StartsWith("Gbak phase of " + W.BackupDir + "db-1", Encoding.ASCII.GetString(Syslog.Receive(ref From)));
        }
        for (int i = 1; i <= 2; i++)
        {
            string Archive = Dir + "GbakArc/db/db-" + i + ".lzma";
            Assert.StartsWith(W.BackupDir + "db-" + i + ".lzma|", File.ReadAllText(Path.ChangeExtension(Archive, ".info")));
            Assert.True(File.Exists(Path.ChangeExtension(Archive, ".log")));
            // Both take the configured dictionary (LZMA_D 23) from the worker's properties.
            Assert.Equal(1 << 23, BitConverter.ToInt32(File.ReadAllBytes(Archive), 1));
            FileCompression.DecompressFile(Archive, Dir + i + ".fbk", null);
            Assert.True(FbTools.RestoreGbakBackup(TestEnv.User, TestEnv.Pass, "127.0.0.1/3050", Dir + i + ".fdb", TestEnv.Gbak, Dir + i + ".fbk",
                                                  false, false, false, false, false, false, 8192, true));
            Assert.Equal(new[] { "one", "two" }, TestEnv.Names(Dir + i + ".fdb"));
        }
        // Only the first entry's last flag is 1, so only db-1 is copied.
        Assert.Equal(new[] { "db-1.lzma" }, Directory.GetFiles(Dir + "mirror").Select(Path.GetFileName));
        using (RegistryKey K = Registry.LocalMachine.OpenSubKey(Schedule))
        {
            // Stored as a 64-bit value, hence 2L.
            Assert.Equal(2L, K.GetValue("LastGbakID"));
            // The gbak level is -1, the entry's digit 0 minus one, hence the key name.
            Assert.Equal(-1, K.GetValue("InProgress-1"));
        }
    }

    [Fact]
    public void AScheduleOfOneTimeBacksUpOnceAtThatTime()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "one");
        WriteSchedule(Dir + "src.fdb", In(3) + "000");
        Assert.True(InsanityWorker.LoadStaticConfig());
        InsanityWorker W = new InsanityWorker(Schedule);
        try
        {
            TestEnv.WaitFor(() => File.Exists(Dir + "GbakArc/db/db-1.info"), 30);
            // The time's 10-second window passes.
            Thread.Sleep(12000);
        }
        finally
        {
            TestEnv.StopWorker(W);
        }
        // Exactly one backup: the time did not fire a second time within its window.
        Assert.Equal(new[] { "db-1.info" }, Directory.GetFiles(Dir + "GbakArc/db", "*.info").Select(Path.GetFileName));
    }

    [Fact]
    public void NbackupLevelOneFollowsLevelZeroAndAFailedUploadIsSentByTheWatchdog()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "a");
        Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey, true).SetValue("LZMA", 0);
        // A wrong FTP password, so the level 1 upload fails and is recorded under FailedUploads.
        Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey, true).SetValue("FTP_Pass", Security.EncryptStr("wrong", TestEnv.Key));
        // Level 0, then level 1 with FTP, which the server refuses.
        WriteSchedule(Dir + "src.fdb", In(4) + "100", In(16) + "210");
        Assert.True(InsanityWorker.LoadStaticConfig());
        InsanityWorker W = new InsanityWorker(Schedule);
        string Lvl0 = Dir + "NBackupArc/db/lvl0/db-Lvl-0-1.zip", Lvl1 = Dir + "NBackupArc/db/lvl1/db-Lvl-1-1-1.zip";
        RegistryKey Failed = null;
        try
        {
            TestEnv.WaitFor(() => File.Exists(Path.ChangeExtension(Lvl0, ".info")), 30);
            // Added after level 0, so only the level 1 file carries "b"; the restore at the end
            // needs both files to show it.
            TestEnv.AddRows(Dir + "src.fdb", "b");
            TestEnv.WaitFor(() => (Failed = Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey + @"\FailedUploads")) != null
                                  && Failed.GetValueNames().Length == 2, 40);
        }
        finally
        {
            TestEnv.StopWorker(W);
        }
        Assert.False(File.Exists(Dir + "src.fdb.delta"));
        // The run string, with level 1 and base name x filled in, must appear within the expected
        // command line.
        Assert.Contains(W.NbackupRunString.Replace("{0}", "1").Replace("{1}", "x"), "-U SYSDBA -P masterkey -B 1 \"" + Dir + "src.fdb\" \"x.nbk\"");
        // Separators are dropped on both sides, so the match does not depend on / or \.
        Assert.Contains(Lvl1.Replace("/", ""), Failed.GetValueNames().Select(n => ((string)Failed.GetValue(n)).Replace("/", "").Replace("\\", "")));

        // With the server out of reach, the watchdog keeps the record for its next pass.
        Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey, true).SetValue("FTP_Path", "127.0.0.1:1");
        // Reloaded so that the watchdog reads the changed path.
        Assert.True(InsanityWorker.LoadStaticConfig());
        // FTP_Watcher keeps running, so it gets a thread of its own and is aborted once checked.
        Thread Watchdog = new Thread(() => TestEnv.Call(new InsanityService.Service1(), "FTP_Watcher"));
        Watchdog.Start();
        Thread.Sleep(3000);
        Assert.True(Watchdog.IsAlive);
        Watchdog.Abort();
        Assert.Equal(2, Failed.GetValueNames().Length);

        // The watchdog's pass sends it with the mended password.
        Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey, true).SetValue("FTP_Path", "127.0.0.1:2121");
        Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey, true).SetValue("FTP_Pass", Security.EncryptStr("insanity", TestEnv.Key));
        Assert.True(InsanityWorker.LoadStaticConfig());
        string Sent = Path.Combine(TestEnv.FtpRoot, "db-Lvl-1-1-1.zip");
        // Deleted so that the comparison below proves the watchdog sent it.
        File.Delete(Sent);
        Watchdog = new Thread(() => TestEnv.Call(new InsanityService.Service1(), "FTP_Watcher"));
        Watchdog.Start();
        TestEnv.WaitFor(() => Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey + @"\FailedUploads").GetValueNames().Length == 0, 20);
        Watchdog.Abort();
        Assert.Equal(File.ReadAllBytes(Lvl1), File.ReadAllBytes(Sent));

        new ZipHelper().ExtractFilesFromZip(Lvl0, Dir + "Temp", "");
        new ZipHelper().ExtractFilesFromZip(Lvl1, Dir + "Temp", "");
        // nbackup -R lays level 1 over level 0 into a new database.
        System.Diagnostics.Process P = System.Diagnostics.Process.Start(TestEnv.Nbackup,
            "-U SYSDBA -P masterkey -R " + Dir + "restored.fdb " + Dir + "Temp/db-Lvl-0-1.nbk " + Dir + "Temp/db-Lvl-1-1-1.nbk");
        P.WaitForExit();
        Assert.Equal(new[] { "a", "b" }, TestEnv.Names(Dir + "restored.fdb"));
    }

    [Fact]
    public void AWorkerWithBrokenTimesStaysDownAndAStoppedOneEndsAtOnce()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        Assert.True(InsanityWorker.LoadStaticConfig());
        // An hour ago, so the time next comes tomorrow and never fires during the test.
        string Tomorrow = DateTime.Now.AddHours(-1).ToString("HH:mm:ss") + "000";
        // Characters after the last whole entry.
        WriteSchedule(Dir + "src.fdb", Tomorrow + "1x");
        // A worker with unreadable times is never started.
        Assert.False(new InsanityWorker(Schedule).IsRunning);

        WriteSchedule(Dir + "src.fdb", Tomorrow);
        Directory.CreateDirectory(Dir + "NBackupArc/db/lvl0");
        File.WriteAllBytes(Dir + "NBackupArc/db/lvl0/db-Lvl-0-1.zip", new byte[1]);
        InsanityWorker W = new InsanityWorker(Schedule);
        TestEnv.WaitFor(() => W.CurrentStatus == "Idle", 10);
        // An unfinished level 0 of an entry that the shorter schedule no longer has is passed over.
        Registry.LocalMachine.OpenSubKey(Schedule, true).SetValue("InProgress0", 3, RegistryValueKind.DWord);
        // Must return without error for a level that is out of range.
        TestEnv.Call(W, "CheckForUnfinishedBackups");
        // The next level 0 name passes over the archive that is already there.
        Assert.Equal("db-Lvl-0-2", TestEnv.Call(W, "GetNextAutoBackupName", 0));

        W.Stop();
        // Stop must end the main thread within 5 seconds without an abort.
        Assert.True(TestEnv.Get<Thread>(W, "thrdMain").Join(5000));
    }

    static string Status()
    {
        using (Insanity.MainForm F = new Insanity.MainForm())
            return TestEnv.Get<System.Windows.Forms.ToolStripStatusLabel>(F, "tsslService").Text;
    }

    [Fact]
    public void TheServiceUnderMonoServiceShowsItsWorkerInTheMainWindowAndStops()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        // A gbak time that stays ahead while the test runs.
        WriteSchedule(Dir + "src.fdb", DateTime.Now.AddHours(-1).ToString("HH:mm:ss") + "000");
        // The build's folder, not xunit's shadow copy of the assembly.
        string Here = Path.GetDirectoryName(new Uri(typeof(InsanityService.Service1).Assembly.CodeBase).LocalPath);
        // A lock file of this test's own, so that runs do not share one.
        System.Diagnostics.Process Host = System.Diagnostics.Process.Start("mono",
            "/usr/lib/mono/4.5/mono-service.exe -l:" + Dir + "lock -d:" + Here + " InsanityService.exe");
        try
        {
            string Running = null;
            // The status text is matched literally; rewording the form breaks this wait.
            TestEnv.WaitFor(() => (Running = Status()).StartsWith("Услугата работи от"), 30);
            Assert.Contains("| db : Idle, следващ архив в ", Running);

            // kill sends SIGTERM, so mono-service stops the service in order and it logs its
            // closing; Process.Kill would not let it.
            System.Diagnostics.Process.Start("kill", Host.Id.ToString()).WaitForExit();
            TestEnv.WaitFor(() => File.Exists(Dir + "insanity.log") && File.ReadAllText(Dir + "insanity.log").Contains("Closing service"), 30);
            Assert.Equal("Услугата не работи", Status());
        }
        finally
        {
            if (!Host.HasExited)
                Host.Kill();
        }
    }
}
