using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Insanity;
using KellermanSoftware.SharpZipWrapper;
using lannoLio;
using Microsoft.Win32;
using Xunit;

// The desktop program's windows, driven through their own handlers as a user would.
public class FormTests
{
    /// <summary>
    /// Each schedule is a subkey under this path, and the tests add the schedule name after it.
    /// </summary>
    const string Schedules = TestEnv.InsanityKey + @"\schedules\";

    static T Find<T>(Form F, string Name) where T : Control
    {
        // Searches nested controls too. Single throws when a name is missing or used twice, so a
        // renamed control fails the test here.
        return (T)F.Controls.Find(Name, true).Single();
    }

    static string[] Column(ListView Lv, int Col)
    {
        // Strips any folder so column 0 compares by file name. Values without a slash, such as
        // sizes, pass through unchanged.
        return Lv.Items.Cast<ListViewItem>().Select(i => Path.GetFileName(i.SubItems[Col].Text)).ToArray();
    }

    [Fact]
    public void MainWindowListsTheBackupFilesAndSortsThemBySizeAndDate()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        Directory.CreateDirectory(Dir + "GbakArc/db");
        Directory.CreateDirectory(Dir + "NBackupArc/db/lvl0");
        File.WriteAllBytes(Dir + "GbakArc/db/db-1.zip", new byte[3000]);
        File.WriteAllBytes(Dir + "GbakArc/db/db-2.lzma", new byte[10]);
        File.WriteAllBytes(Dir + "NBackupArc/db/lvl0/db-Lvl-0-1.zip", new byte[200000]);
        // This .info file sits beside an archive but must not be listed; only the three archives
        // are expected.
        File.WriteAllText(Dir + "GbakArc/db/db-1.info", "x");
        File.SetLastWriteTime(Dir + "GbakArc/db/db-1.zip", DateTime.Now.AddDays(-1));
        File.SetLastWriteTime(Dir + "GbakArc/db/db-2.lzma", DateTime.Now.AddDays(-3));
        File.SetLastWriteTime(Dir + "NBackupArc/db/lvl0/db-Lvl-0-1.zip", DateTime.Now.AddDays(-2));

        using (MainForm F = new MainForm())
        {
            F.Show();
            ListView Lv = Find<ListView>(F, "lvFiles");
            Action<int> Click = c => TestEnv.Call(F, "lvFiles_ColumnClick", Lv, new ColumnClickEventArgs(c));

            // The first click on a column sorts it ascending.
            Click(1);
            Assert.Equal(new[] { "db-2.lzma", "db-1.zip", "db-Lvl-0-1.zip" }, Column(Lv, 0));
            // Sizes are bytes over 1024, shown to two places: 3000 gives 2.93 KB and 200000 gives
            // 195.31 KB.
            Assert.Equal(new[] { "10 B", "2.93 KB", "195.31 KB" }, Column(Lv, 1));
            // A second click on the same column reverses it.
            Click(1);
            Assert.Equal(new[] { "db-Lvl-0-1.zip", "db-1.zip", "db-2.lzma" }, Column(Lv, 0));
            Click(2);
            // Ascending by last write time: three days old, then two, then one.
            Assert.Equal(new[] { "db-2.lzma", "db-Lvl-0-1.zip", "db-1.zip" }, Column(Lv, 0));
            Click(3);
            Click(3);
            // After two clicks on column 3, the newest file comes first.
            Assert.Equal(new[] { "db-1.zip", "db-Lvl-0-1.zip", "db-2.lzma" }, Column(Lv, 0));
        }
        // Sizes as a culture with a decimal comma writes them.
        System.Globalization.CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("bg-BG");
        try
        {
            MainListViewColumnSorter Sorter = new MainListViewColumnSorter { SortColumn = 1, Order = SortOrder.Ascending };
            // Parsed by the current culture, 1,5 KB is 1.5 and sorts before 2 KB. Read as 15, it
            // would sort after.
            Assert.True(Sorter.Compare(new ListViewItem(new[] { "a", "1,5 KB" }), new ListViewItem(new[] { "b", "2 KB" })) < 0);
        }
        finally
        {
            // Restored in finally so a failed assert does not leave the culture set for later
            // tests on this thread.
            Thread.CurrentThread.CurrentCulture = Culture;
        }
    }

    [Fact]
    public void IsAuthorisedUserRefusesAWrongCode()
    {
        Assert.False(Security.IsAuthorisedUser("1A2345", "no such code"));
        // A two-character first argument must also give false rather than throw.
        Assert.False(Security.IsAuthorisedUser("1A", "no such code"));
    }

    static BackUpConfigForm OpenEditor(string Key)
    {
        BackUpConfigForm F = new BackUpConfigForm(Key);
        // Show raises Load before any control is read or set.
        F.Show();
        return F;
    }

    static void AddTime(BackUpConfigForm F, string Time, int Lvl, bool Ftp)
    {
        // Only the time of day shows in the list, so the date is arbitrary.
        Find<DateTimePicker>(F, "dtp0").Value = DateTime.Parse("2007-07-06 " + Time);
        Find<NumericUpDown>(F, "nudLVL").Value = Lvl;
        Find<CheckBox>(F, "cbFTP").Checked = Ftp;
        TestEnv.Call(F, "btnAddTime_Click", null, EventArgs.Empty);
    }

    static string[] Times(BackUpConfigForm F)
    {
        return Find<ListView>(F, "lvTimes").Items.Cast<ListViewItem>()
               .Select(i => i.Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text + " " + i.SubItems[3].Text).ToArray();
    }

    static void Save(BackUpConfigForm F)
    {
        TestEnv.Call(F, "btnSave_Click", null, EventArgs.Empty);
    }

    [Fact]
    public void ScheduleSavedInTheEditorReadsBackAndTheWorkerRunsItWithTheSamePassword()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        // Every message box in this block is answered Yes, and its captions are kept for the check
        // after the last save.
        using (DialogAnswerer Answers = new DialogAnswerer("Yes"))
        {
            using (BackUpConfigForm F = OpenEditor(Schedules + "one"))
            {
                // The space in the password checks that it reaches the gbak command line exactly
                // as typed.
                Find<TextBox>(F, "txtFbPass").Text = "s3cret pass";
                Find<ComboBox>(F, "cbKnownDatabases").Text = Dir + "db.fdb";
                Find<TextBox>(F, "txtAlias").Text = "first";
                Find<DataGridView>(F, "dgvLimits")[1, 0].Value = "7";
                AddTime(F, "23:59:58", 0, true);
                Save(F);
            }
            using (BackUpConfigForm F = OpenEditor(Schedules + "one"))
            {
                // Reopening the same key proves that each field was written and read back.
                Assert.Equal(new[] { "23:59:58 0 1 0" }, Times(F));
                Assert.Equal("s3cret pass", Find<TextBox>(F, "txtFbPass").Text);
                Assert.Equal("first", Find<TextBox>(F, "txtAlias").Text);
                Assert.Equal("7", Find<DataGridView>(F, "dgvLimits")[1, 0].Value);
                // Level -1 without FTP is stored as "-1 0 0" next to the first row.
                AddTime(F, "23:59:59", -1, false);
                Save(F);
            }
            using (BackUpConfigForm F = OpenEditor(Schedules + "one"))
                Assert.Equal(new[] { "23:59:58 0 1 0", "23:59:59 -1 0 0" }, Times(F));

            // A second schedule may not take the same alias.
            using (BackUpConfigForm F = OpenEditor(Schedules + "two"))
            {
                // This alias differs only in case, yet the save is refused.
                Find<TextBox>(F, "txtAlias").Text = "FIRST";
                AddTime(F, "01:00:00", -1, false);
                Save(F);
            }
            // A limit that is not a number writes nothing.
            using (BackUpConfigForm F = OpenEditor(Schedules + "two"))
            {
                Find<TextBox>(F, "txtAlias").Text = "second";
                // Row 2 of the limits is emptied, so this save is refused too.
                Find<DataGridView>(F, "dgvLimits")[1, 2].Value = "";
                AddTime(F, "01:00:00", -1, false);
                Save(F);
            }
            // Apart from the Въпрос boxes answered Yes, exactly two boxes appear, one for each
            // refused save.
            Assert.Equal(new[] { "Грешка", "Грешка" }, Answers.Captions.Where(c => c != "Въпрос"));
            using (RegistryKey K = Registry.LocalMachine.OpenSubKey(Schedules + "two"))
                Assert.Null(K.GetValue("BackupTimes"));
        }

        // The worker reads the same registry settings that the editor wrote above.
        Assert.True(InsanityWorker.LoadStaticConfig());
        InsanityWorker W = new InsanityWorker(Schedules + "one");
        try
        {
            Assert.Contains("-password s3cret pass ", W.GbakRunString);
            // Both saved times arrive in saved order, and the first keeps its level 0 and FTP
            // flag.
            Assert.Equal(2, W.BackUpInfoArray.Length);
            Assert.Equal(0, W.BackUpInfoArray[0].Lvl);
            Assert.True(W.BackUpInfoArray[0].FTP);
        }
        finally
        {
            // Stopped in finally so a failed assert still stops the worker.
            TestEnv.StopWorker(W);
        }
    }

    [Fact]
    public void TheGeneratorMakesTimesByCountAndByStep()
    {
        TestEnv.FreshSettings(TestEnv.NewDir());
        using (BackUpConfigForm F = OpenEditor(Schedules + "gen"))
        {
            Find<RadioButton>(F, "rbTimecounts").Checked = true;
            Find<TextBox>(F, "txtTimecounts").Text = "4";
            TestEnv.Call(F, "AutoGen");
            // Four times split the day into 6-hour steps. Each time after the first lands one
            // second early: 05:59:59, 11:59:59 and 17:59:59.
            Assert.Equal(new[] { "00:00:00 -1 0 0", "05:59:59 -1 0 0", "11:59:59 -1 0 0", "17:59:59 -1 0 0" }, Times(F));

            Find<RadioButton>(F, "rbTimespan").Checked = true;
            Find<DateTimePicker>(F, "dtpTimespan").Value = new DateTime(2007, 7, 6, 8, 0, 0);
            Find<CheckBox>(F, "cbClearOldPeriods").Checked = true;
            Find<NumericUpDown>(F, "nudAutoGenLvl").Value = 1;
            TestEnv.Call(F, "AutoGen");
            // An 8-hour step gives three times on the hour. Clearing old periods replaces the four
            // earlier rows rather than adding to them.
            Assert.Equal(new[] { "00:00:00 1 0 0", "08:00:00 1 0 0", "16:00:00 1 0 0" }, Times(F));

            // The button's run with no count generates nothing and gives the group back.
            Find<RadioButton>(F, "rbTimecounts").Checked = true;
            Find<TextBox>(F, "txtTimecounts").Text = "";
            TestEnv.Call(F, "btnAutoGen_Click", null, EventArgs.Empty);
            // The button disables the group while it works, so the check waits for the group to
            // come back.
            TestEnv.WaitFor(() => Find<GroupBox>(F, "gbAutoGen").Enabled, 10);
            Assert.True(Find<GroupBox>(F, "gbAutoGen").Enabled);
            // The three rows from the step run stay, so an empty count neither adds nor clears.
            Assert.Equal(3, Times(F).Length);
        }
    }

    // Runs the NBackup dialog's own backup step for one level; the dialog closes, done or not.
    static void NBackupLevel(string Db, int Lvl, string Archive, string Mode, int ZipLevel = 1, string TempDir = null)
    {
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (NBackup F = new NBackup())
        {
            F.Show();
            Find<ComboBox>(F, "cbFBNPath").Text = Db;
            Find<TextBox>(F, "txtFBNPass").Text = TestEnv.Pass;
            Find<NumericUpDown>(F, "nudLVL").Value = Lvl;
            Find<RadioButton>(F, Mode).Checked = true;
            Find<NumericUpDown>(F, "nudZip").Value = ZipLevel;
            Find<TextBox>(F, "txtBackUpName").Text = Archive;
            if (TempDir != null)
                Find<TextBox>(F, "txtTempDir").Text = TempDir;
            // The backup step is called directly, so it finishes before the next line runs.
            TestEnv.Call(F, "CreateBackUp");
            // A failure is told, not passed over.
            Assert.Equal(TempDir == null ? new[] { "Инфо" } : new[] { "Грешка" }, Answers.Captions.ToArray());
            Assert.True(F.IsDisposed);
        }
        // The .info file is written beside the archive only when the backup succeeds.
        Assert.Equal(TempDir == null, File.Exists(Path.ChangeExtension(Archive, ".info")));
    }

    [Fact]
    public void NBackupZipsAtTheDialogsLevelAndClosesAfterAnError()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "a");
        NBackupLevel(Dir + "src.fdb", 0, Dir + "fast.zip", "rbZIP", 1);
        NBackupLevel(Dir + "src.fdb", 0, Dir + "best.zip", "rbZIP", 9);
        // Both archives hold the same level 0 backup, so the smaller size at 9 shows the dialog's
        // level reaches the zip.
        Assert.True(new FileInfo(Dir + "best.zip").Length < new FileInfo(Dir + "fast.zip").Length);
        // A temp folder removed by hand.
        NBackupLevel(Dir + "src.fdb", 0, Dir + "none.zip", "rbZIP", 6, Dir + "gone/");
    }

    [Fact]
    public void NBackupLevelsZeroAndOneRestoreTogetherWithTheLaterRows()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "a");
        NBackupLevel(Dir + "src.fdb", 0, Dir + "l0.zip", "rbZIP");
        TestEnv.AddRows(Dir + "src.fdb", "b");
        NBackupLevel(Dir + "src.fdb", 1, Dir + "l1.lzma", "rbLZMA");

        // The zip expands to l0.nbk, and the LZMA stream is written out under the matching name
        // for level 1.
        new ZipHelper().ExtractFilesFromZip(Dir + "l0.zip", Dir + "Temp", "");
        FileCompression.DecompressFile(Dir + "l1.lzma", Dir + "Temp/l1.nbk", null);
        // nbackup -R takes the files lowest level first, and the result must hold rows from both
        // backups.
        System.Diagnostics.Process P = System.Diagnostics.Process.Start(TestEnv.Nbackup,
            "-U SYSDBA -P masterkey -R " + Dir + "restored.fdb " + Dir + "Temp/l0.nbk " + Dir + "Temp/l1.nbk");
        P.WaitForExit();
        Assert.Equal(new[] { "a", "b" }, TestEnv.Names(Dir + "restored.fdb"));
    }

    // Runs the Restore dialog's own restore step.
    static void RestoreWithForm(string Archive, string Db, bool Internal, string Pass = TestEnv.Pass)
    {
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (Restore F = new Restore(Archive))
        {
            F.Show();
            // The internal mode fills host, user and password itself.
            Find<CheckBox>(F, "cbInternal").Checked = Internal;
            if (!Internal)
            {
                Find<TextBox>(F, "txtFB_Host").Text = "127.0.0.1/3050";
                Find<TextBox>(F, "txtFB_Pass").Text = Pass;
            }
            Find<TextBox>(F, "txtFB_Path").Text = Db;
            // Each mode has its own restore method, and each is called directly.
            TestEnv.Call(F, Internal ? "_RestoreInternal" : "_Restore");
            // gbak's refusal is told as a failure.
            Assert.Equal(new[] { Pass == TestEnv.Pass ? "Готово" : "Грешка" }, Answers.Captions);
            Assert.True(F.IsDisposed);
        }
    }

    [Fact]
    public void RestoreTakesZipAndLzmaArchivesWithGbakAndInternally()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "x", "y");
        Assert.True(FbTools.CreateGbakBackup(TestEnv.User, TestEnv.Pass, "127.0.0.1/3050", Dir + "src.fdb", TestEnv.Gbak, Dir + "Temp/db.fbk",
                                             true, true, false, false, false, false, true, true));
        // The mask db.* zips both db.fbk and gbak's db.log, while the LZMA archive holds only the
        // .fbk.
        new ZipHelper().AddFilesToZip(Dir + "db.zip", Dir + "Temp", "db.*", false, "", 6);
        FileCompression.CompressFile(Dir + "Temp/db.fbk", Dir + "db.lzma");
        // Temp is emptied here so the final check shows that the restores removed their own files.
        File.Delete(Dir + "Temp/db.fbk");
        File.Delete(Dir + "Temp/db.log");

        RestoreWithForm(Dir + "db.zip", Dir + "fromzip.fdb", false);
        RestoreWithForm(Dir + "db.lzma", Dir + "fromlzma.fdb", false);
        // A wrong password must make the restore fail and leave no usable database to read.
        RestoreWithForm(Dir + "db.lzma", Dir + "refused.fdb", false, "wrong");
        Assert.Equal(new[] { "x", "y" }, TestEnv.Names(Dir + "fromzip.fdb"));
        Assert.Equal(new[] { "x", "y" }, TestEnv.Names(Dir + "fromlzma.fdb"));
        Assert.Empty(Directory.GetFiles(Dir + "Temp"));

        // The embedded engine is Debian's client library, found beside the program as fbembed.dll.
        string Embed = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "fbembed.dll");
        if (!File.Exists(Embed))
            File.Copy(new[] { "/usr/lib/aarch64-linux-gnu/libfbclient.so.2", "/usr/lib/x86_64-linux-gnu/libfbclient.so.2" }.First(File.Exists), Embed);
        RestoreWithForm(Dir + "db.lzma", Dir + "internal.fdb", true);
        // The embedded restore goes on in the background after the service call returns.
        string[] Rows = null;
        // Names throws until the database is readable, so it is retried until it succeeds.
        TestEnv.WaitFor(() => { try { Rows = TestEnv.Names(Dir + "internal.fdb"); return true; } catch { return false; } }, 30);
        Assert.Equal(new[] { "x", "y" }, Rows);
    }

    [Fact]
    public void RestoreNBackupFindsTheLowerLevelsOfALevelTwoFileAndRestoresTheChain()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "a");
        string Arc = Dir + "NBackupArc/db/";
        // Each level sits in its own lvlN folder, and its file name carries one more number than
        // the level below.
        string[] Files = { Arc + "lvl0/db-Lvl-0-1.zip", Arc + "lvl1/db-Lvl-1-1-1.lzma", Arc + "lvl2/db-Lvl-2-1-1-1.zip" };
        for (int Lvl = 0; Lvl < 3; Lvl++)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Files[Lvl]));
            // A row is added before each level, so level N holds row0 through rowN.
            TestEnv.AddRows(Dir + "src.fdb", "row" + Lvl);
            NBackupLevel(Dir + "src.fdb", Lvl, Files[Lvl], Lvl == 1 ? "rbLZMA" : "rbZIP");
            // The chain is ordered by the files' times, which Mono keeps to the second.
            Thread.Sleep(1100);
        }

        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (RestoreNBackup F = new RestoreNBackup(Path.GetFullPath(Files[2])))
        {
            F.Show();
            // Opened on the level 2 file, the dialog fills in levels 1 and 0 by itself and shows
            // no message box.
            Assert.Equal(Path.GetFullPath(Files[1]), Find<TextBox>(F, "txtNBKlvl1").Text);
            Assert.Equal(Path.GetFullPath(Files[0]), Find<TextBox>(F, "txtNBKlvl0").Text);
            Assert.Empty(Answers.Captions);
            Find<ComboBox>(F, "cbFBNPath").Text = Dir + "restored.fdb";
            Find<TextBox>(F, "txtFBNPass").Text = TestEnv.Pass;
            TestEnv.Call(F, "RestoreBackUp");
            Assert.True(F.IsDisposed);
        }
        Assert.Equal(new[] { "a", "row0", "row1", "row2" }, TestEnv.Names(Dir + "restored.fdb"));
        // Temp must be left empty once the chain is restored.
        Assert.Empty(Directory.GetFiles(Dir + "Temp"));

        // A gap in the chain: the backups after it stay.
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (RestoreNBackup F = new RestoreNBackup(Path.GetFullPath(Files[2])))
        {
            F.Show();
            // "n/a" stands for a level with no file, which breaks the chain.
            Find<TextBox>(F, "txtNBKlvl1").Text = "n/a";
            Find<ComboBox>(F, "cbFBNPath").Text = Dir + "gap.fdb";
            TestEnv.Call(F, "RestoreBackUp");
            Assert.True(F.IsDisposed);
        }
        Assert.True(Files.All(File.Exists));

        // A level 1 whose only level 0 was made after it has no base: the dialog warns.
        Directory.CreateDirectory(Dir + "late/lvl0");
        Directory.CreateDirectory(Dir + "late/lvl1");
        File.Copy(Files[1], Dir + "late/lvl1/db-Lvl-1-9-1.lzma");
        // Backdated two hours so that the level 0 copied next is newer than it.
        File.SetLastWriteTime(Dir + "late/lvl1/db-Lvl-1-9-1.lzma", DateTime.Now.AddHours(-2));
        File.Copy(Files[0], Dir + "late/lvl0/db-Lvl-0-9.zip");
        using (DialogAnswerer Answers = new DialogAnswerer("Yes"))
        using (RestoreNBackup F = new RestoreNBackup(Dir + "late/lvl1/db-Lvl-1-9-1.lzma"))
        {
            F.Show();
            Assert.Equal("n/a", Find<TextBox>(F, "txtNBKlvl0").Text);
            Assert.Equal(new[] { "Проблем" }, Answers.Captions);
        }

        // A level typed by hand whose lower level is left unpicked is an error that the dialog shows.
        File.Copy(Files[1], Dir + "man1.lzma");
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (new FormDriver(D =>
        {
            if (!(D is NumberInputDialog))
                return;
            ((NumberInputDialog)D).txtNumber.Text = "1";
            Find<Button>(D, "btnOK").PerformClick();
        }))
        using (RestoreNBackup F = new RestoreNBackup(Dir + "man1.lzma"))
        {
            F.Show();
            Find<ComboBox>(F, "cbFBNPath").Text = Dir + "manual.fdb";
            TestEnv.Call(F, "RestoreBackUp");
            Assert.True(F.IsDisposed);
            // The warning comes first, then the error for the missing level 0.
            Assert.Equal(new[] { "Предупреждение", "Необработена грешка" }, Answers.Captions);
        }
    }

    static string[] Mail(string File, string Server)
    {
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (SendMail F = new SendMail(File, false))
        {
            F.Show();
            Find<TextBox>(F, "txtServer").Text = Server;
            TestEnv.Call(F, "btnSend_Click", null, EventArgs.Empty);
            // The send completes asynchronously, and the form disposes itself when it is done.
            TestEnv.WaitFor(() => F.IsDisposed, 30);
            return Answers.Captions.ToArray();
        }
    }

    [Fact]
    public void SendMailDeliversTheBackupAsAnAttachmentOrSaysItFailed()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        byte[] Data = new byte[5000];
        new Random(5).NextBytes(Data);
        File.WriteAllBytes(Dir + "db-1.zip", Data);
        // One second is subtracted so that a mail file written in the same second as this line
        // still counts.
        DateTime Before = DateTime.Now.AddSeconds(-1);

        Assert.Equal(new[] { "Успех!" }, Mail(Dir + "db-1.zip", "127.0.0.1"));
        string Sent = Directory.GetFiles(Path.Combine(TestEnv.MailDir, "new")).Where(f => File.GetLastWriteTime(f) >= Before)
                      .Select(f => File.ReadAllText(f).Replace("\r", "").Replace("\n", "")).Single(m => m.Contains("db-1.zip"));
        Assert.Contains(Convert.ToBase64String(Data), Sent);

        Assert.Equal(new[] { "Неуспешно изпращане!" }, Mail(Dir + "db-1.zip", "127.0.0.2"));

        // Sent as it is from the temp folder, the backup stays there.
        File.WriteAllBytes(Dir + "Temp/db-2.zip", Data);
        Assert.Equal(new[] { "Успех!" }, Mail(Dir + "Temp/db-2.zip", "127.0.0.1"));
        // A file sent from the temp folder is not removed after sending.
        Assert.True(File.Exists(Dir + "Temp/db-2.zip"));

        // No recipient is an error that the dialog shows.
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (SendMail F = new SendMail(Dir + "db-1.zip", false))
        {
            F.Show();
            // An empty recipient must be reported in a box, not passed over.
            Find<TextBox>(F, "txtTo").Text = "";
            TestEnv.Call(F, "btnSend_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "Необработена грешка" }, Answers.Captions);
        }
    }

    [Fact]
    public void UploadFtpRecompressesAnFbkAndKeepsIt()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        // A unique name keeps files in the shared FTP root and home folder apart from other runs.
        string Name = Guid.NewGuid().ToString("N");
        byte[] Data = new byte[100000];
        new Random(7).NextBytes(Data);
        File.WriteAllBytes(Dir + Name + ".fbk", Data);
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (UploadFTP F = new UploadFTP(Dir + Name + ".fbk", true))
        {
            F.Show();
            // ZIP recompresses the .fbk and uploads it as Name.zip.
            Find<RadioButton>(F, "rbZIP").Checked = true;
            TestEnv.Call(F, "btnUpload_Click", null, EventArgs.Empty);
            Assert.True(F.IsDisposed);
        }
        // The source .fbk must remain byte for byte as it was.
        Assert.Equal(Data, File.ReadAllBytes(Dir + Name + ".fbk"));
        new ZipHelper().ExtractFilesFromZip(Path.Combine(TestEnv.FtpRoot, Name + ".zip"), Dir + "out", "");
        Assert.Equal(Data, File.ReadAllBytes(Dir + "out/" + Name + ".fbk"));
        // The temporary zip must not be left in Temp.
        Assert.Empty(Directory.GetFiles(Dir + "Temp"));

        // A backup in the temp folder stays after its recompression, and one sent as it is
        // needs no temp folder.
        File.WriteAllBytes(Dir + "Temp/" + Name + ".fbk", Data);
        foreach (bool Recompress in new[] { true, false })
            using (DialogAnswerer Answers = new DialogAnswerer("OK"))
            using (UploadFTP F = new UploadFTP(Dir + "Temp/" + Name + ".fbk", true))
            {
                F.Show();
                Find<RadioButton>(F, Recompress ? "rbZIP" : "rbNC").Checked = true;
                if (!Recompress)
                    Find<TextBox>(F, "txtTempDir").Text = "";
                TestEnv.Call(F, "btnUpload_Click", null, EventArgs.Empty);
                Assert.True(F.IsDisposed);
                Assert.Equal(Data, File.ReadAllBytes(Dir + "Temp/" + Name + ".fbk"));
            }
    }

    // Picks the home folder ("Personal") in the folder browser.
    static void PickHome(Form D)
    {
        // FormDriver passes every form that opens, so any other dialog is left alone.
        if (D.Text != "Browse For Folder")
            return;
        TreeView Tree = D.Controls.OfType<TreeView>().Single();
        // Personal is looked for among the children of the first root node.
        Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Personal");
        D.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
    }

    [Fact]
    public void SendMailsFolderButtonPicksTheTempFolderOfTheRecompression()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        string Name = Guid.NewGuid().ToString("N");
        File.WriteAllBytes(Dir + Name + ".fbk", new byte[5000]);
        string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (new FormDriver(PickHome))
        using (SendMail F = new SendMail(Dir + Name + ".fbk", true))
        {
            F.Show();
            Find<TextBox>(F, "txtServer").Text = "127.0.0.1";
            Find<RadioButton>(F, "rbZIP").Checked = true;
            Find<Button>(F, "btnFBD").PerformClick();
            // The picked folder is stored with a trailing "/".
            Assert.Equal(Home + "/", Find<TextBox>(F, "txtTempDir").Text);
            TestEnv.Call(F, "btnSend_Click", null, EventArgs.Empty);
            TestEnv.WaitFor(() => F.IsDisposed, 30);
            Assert.Equal(new[] { "Успех!" }, Answers.Captions);
        }
        // The attachment must be the zip made from the .fbk.
        Assert.Contains(Directory.GetFiles(Path.Combine(TestEnv.MailDir, "new")), f => File.ReadAllText(f).Contains("filename=" + Name + ".zip"));
        // The zip made in the home folder must be removed after sending.
        Assert.Empty(Directory.GetFiles(Home, Name + ".*"));
    }

    [Fact]
    public void ABackupsChainedUploadAndMailOpenOnTheDialogsThread()
    {
        string Dir = TestEnv.NewDir();
        TestEnv.FreshSettings(Dir);
        TestEnv.CreateDatabase(Dir + "src.fdb", "a");
        string Archive = Dir + Guid.NewGuid().ToString("N") + ".zip";
        List<bool> OnDialogsThread = new List<bool>();
        using (DialogAnswerer Answers = new DialogAnswerer("OK"))
        using (new FormDriver(D =>
        {
            if (!(D is UploadFTP || D is SendMail))
                return;
            // InvokeRequired is false only on the thread that created the dialog, even though
            // CreateBackUp runs on Worker.
            OnDialogsThread.Add(!D.InvokeRequired);
            if (D is SendMail)
                Find<TextBox>(D, "txtServer").Text = "127.0.0.1";
            Find<Button>(D, D is SendMail ? "btnSend" : "btnUpload").PerformClick();
        }))
        using (GbakBackUp F = new GbakBackUp())
        {
            F.Show();
            Find<TextBox>(F, "txtFBHost").Text = "127.0.0.1/3050";
            Find<ComboBox>(F, "cbFbPath").Text = Dir + "src.fdb";
            Find<TextBox>(F, "txtFBPass").Text = TestEnv.Pass;
            Find<RadioButton>(F, "rbZIP").Checked = true;
            Find<CheckBox>(F, "cbFTP").Checked = true;
            Find<CheckBox>(F, "cbSendByMail").Checked = true;
            Find<TextBox>(F, "txtBackUpName").Text = Archive;
            // The backup runs on its own thread, as the dialog's button starts it.
            Thread Worker = new Thread(() => TestEnv.Call(F, "CreateBackUp"));
            Worker.Start();
            TestEnv.WaitFor(() => !Worker.IsAlive, 60);
            // One caption comes from the mail dialog and one from the backup.
            Assert.Equal(new[] { "Успех!", "Инфо" }, Answers.Captions);
        }
        // One entry each for the upload and the mail dialog, and both ran on their own thread.
        Assert.Equal(new[] { true, true }, OnDialogsThread);

        // gbak refuses a wrong password: no archive and no .info, and the dialog says so.
        string Refused = Dir + "refused.lzma";
        // Both the normal and the on-the-fly backup paths must give the same refusal.
        foreach (bool OnTheFly in new[] { false, true })
            using (DialogAnswerer Answers = new DialogAnswerer("OK"))
            using (GbakBackUp F = new GbakBackUp())
            {
                F.Show();
                Find<TextBox>(F, "txtFBHost").Text = "127.0.0.1/3050";
                Find<ComboBox>(F, "cbFbPath").Text = Dir + "src.fdb";
                Find<TextBox>(F, "txtFBPass").Text = "wrong";
                Find<RadioButton>(F, "rbLZMA").Checked = true;
                Find<CheckBox>(F, "cbRamBasedBackup").Checked = OnTheFly;
                Find<TextBox>(F, "txtBackUpName").Text = Refused;
                TestEnv.Call(F, "CreateBackUp");
                Assert.Equal(new[] { "Грешка" }, Answers.Captions);
                Assert.False(File.Exists(Refused) || File.Exists(Path.ChangeExtension(Refused, ".info")));
                // On the fly is LZMA's alone.
                Find<RadioButton>(F, "rbZIP").Checked = true;
                Assert.False(Find<CheckBox>(F, "cbRamBasedBackup").Checked);
            }
        // The file on the FTP root must match the local archive byte for byte.
        Assert.Equal(File.ReadAllBytes(Archive), File.ReadAllBytes(Path.Combine(TestEnv.FtpRoot, Path.GetFileName(Archive))));
    }

    [Fact]
    public void ANewScheduleStaysOnlyWhenItsEditorSavesIt()
    {
        TestEnv.FreshSettings(TestEnv.NewDir());
        Queue<string> Names = new Queue<string>(new[] { "dropped", "kept" });
        using (DialogAnswerer Answers = new DialogAnswerer("Yes"))
        using (new FormDriver(D =>
        {
            if (D is InputDialog)
            {
                // Peek, not Dequeue, because the same name then decides whether its editor saves
                // or cancels.
                D.Controls.OfType<TextBox>().Single().Text = Names.Peek();
                Find<Button>(D, "btnOK").PerformClick();
            }
            else if (D is BackUpConfigForm)
                TestEnv.Call(D, Names.Dequeue() == "kept" ? "btnSave_Click" : "btnCancel_Click", null, EventArgs.Empty);
        }))
        using (MainForm F = new MainForm())
        {
            F.Show();
            TestEnv.Call(F, "tsbNewSchedule_Click", null, EventArgs.Empty);
            TestEnv.Call(F, "tsbNewSchedule_Click", null, EventArgs.Empty);
            // Only the saved schedule gets a tab.
            Assert.Equal(new[] { "kept" }, Find<TabControl>(F, "tcDiskUsage").TabPages.Cast<TabPage>().Select(p => p.Text));
        }
        // The cancelled schedule leaves no registry key behind.
        Assert.Equal(new[] { "kept" }, Registry.LocalMachine.OpenSubKey(TestEnv.InsanityKey + @"\schedules").GetSubKeyNames());
    }
}
