using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using lannoLio;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using Microsoft.Win32;

// Shared helpers: the tests run with their own registry (MONO_REGISTRY_PATH in tests.runsettings),
// against the Firebird, FTP and SMTP servers that .ci/setup starts on 127.0.0.1.
public static class TestEnv
{
    public const string Gbak = "/usr/bin/gbak";
    public const string Nbackup = "/usr/bin/nbackup";
    public const string User = "SYSDBA";
    public const string Pass = "masterkey";
    public const string Key = "ENCRYPTION_KEY_PLACEHOLDER";
    public const string InsanityKey = @"software\callaren\Insanity";
    public const string FtpRoot = "/var/tmp/insanity-ftp";
    public const string MailDir = "/var/tmp/insanity-mail";

    public static string NewDir()
    {
        // The trailing slash lets callers append file names directly.
        string Dir = Path.Combine("/var/tmp/insanity-tests", Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(Dir);
        return Dir;
    }

    static string ConnectionString(string Db)
    {
        // Without pooling, a closed connection really detaches, so gbak and nbackup do not meet
        // one still held open by a pool.
        return new FbConnectionStringBuilder { DataSource = "127.0.0.1", Port = 3050, Database = Db, UserID = User, Password = Pass, Pooling = false }.ConnectionString;
    }

    // A database with table T holding the given names.
    public static void CreateDatabase(string Db, params string[] Names)
    {
        FbConnection.CreateDatabase(ConnectionString(Db));
        Execute(Db, "create table T (NAME varchar(40))");
        AddRows(Db, Names);
    }

    public static void AddRows(string Db, params string[] Names)
    {
        // Each row uses a connection of its own; no names means no rows.
        foreach (string Name in Names)
            Execute(Db, "insert into T (NAME) values (@NAME)", Name);
    }

    static void Execute(string Db, string Sql, string Name = null)
    {
        using (FbConnection C = new FbConnection(ConnectionString(Db)))
        {
            C.Open();
            using (FbCommand Cmd = new FbCommand(Sql, C))
            {
                if (Name != null)
                    Cmd.Parameters.AddWithValue("@NAME", Name);
                Cmd.ExecuteNonQuery();
            }
        }
    }

    public static string[] Names(string Db)
    {
        List<string> Result = new List<string>();
        using (FbConnection C = new FbConnection(ConnectionString(Db)))
        {
            C.Open();
            // Sorted, so assertions compare against a fixed order whatever the insert order was.
            using (FbCommand Cmd = new FbCommand("select NAME from T order by NAME", C))
            using (FbDataReader R = Cmd.ExecuteReader())
                while (R.Read())
                    Result.Add(R.GetString(0));
        }
        return Result.ToArray();
    }

    // Settings as the installer writes them, with the tools and folders of this machine.
    public static void FreshSettings(string Dir)
    {
        // Also removes schedules and FailedUploads left by an earlier test.
        Registry.LocalMachine.DeleteSubKeyTree(@"software\callaren", false);
        using (RegistryKey K = Registry.LocalMachine.CreateSubKey(InsanityKey))
        {
            K.SetValue("ConfigVersion", "2.0.0");
            K.SetValue("BackupDir", Dir + "GbakArc/");
            K.SetValue("N_BackupDir", Dir + "NBackupArc/");
            K.SetValue("TempDir", Dir + "Temp/");
            K.SetValue("LogPos", Dir + "insanity.log");
            K.SetValue("GbakPos", Gbak);
            K.SetValue("NbackupPos", Nbackup);
            K.SetValue("FTP_Path", "127.0.0.1:2121");
            K.SetValue("FTP_User", "insanity");
            K.SetValue("FTP_Pass", lannoLio.Security.EncryptStr("insanity", Key));
            // An empty schedules key, as the installer leaves it.
            K.CreateSubKey("schedules").Close();
        }
        Directory.CreateDirectory(Dir + "Temp/");
    }

    public static object Call(object Target, string Method, params object[] Args)
    {
        // Also reaches non-public instance members; a missing name gives a NullReferenceException,
        // and errors thrown inside arrive wrapped in TargetInvocationException.
        return Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Target, Args);
    }

    public static T Get<T>(object Target, string Field)
    {
        return (T)Target.GetType().GetField(Field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Target);
    }

    public static void StopWorker(InsanityWorker W)
    {
        W.Stop();
        Thread T = Get<Thread>(W, "thrdMain");
        // Aborted if Stop did not end it, so a worker never outlives its test and writes into the
        // next test's settings.
        if (T != null && T.IsAlive)
        {
            T.Abort();
            T.Join();
        }
    }

    /// <summary>
    /// Never fails on timeout; callers assert afterwards. DoEvents lets the WinForms timers of
    /// DialogAnswerer and FormDriver tick on this thread while it waits.
    /// </summary>
    public static void WaitFor(Func<bool> Done, int Seconds)
    {
        DateTime End = DateTime.Now.AddSeconds(Seconds);
        while (!Done() && DateTime.Now < End)
        {
            Application.DoEvents();
            Thread.Sleep(100);
        }
    }
}

/// <summary>
/// Answers each message box that the code under test shows on this thread with the named button
/// and keeps their captions.
/// </summary>
public sealed class DialogAnswerer : IDisposable
{
    /// <summary>
    /// A WinForms timer ticks only while this thread pumps messages.
    /// </summary>
    readonly System.Windows.Forms.Timer Ticker = new System.Windows.Forms.Timer { Interval = 200 };
    public readonly List<string> Captions = new List<string>();

    public DialogAnswerer(string Answer)
    {
        Ticker.Tick += (s, e) =>
        {
            // A copy, because a click closes the form and changes OpenForms during the loop.
            foreach (Form F in Application.OpenForms.Cast<Form>().ToList())
            {
                if (F.GetType().Name != "MessageBoxForm" || !F.Visible)
                    continue;
                List<Button> Buttons = F.Controls.OfType<Button>().ToList();
                // The & of a mnemonic is ignored; without a matching button, the first one is
                // pressed.
                Button B = Buttons.FirstOrDefault(x => x.Text.Replace("&", "") == Answer) ?? Buttons.FirstOrDefault();
                if (B == null)
                    continue;
                Captions.Add(F.Text);
                B.PerformClick();
            }
        };
        Ticker.Start();
    }

    public void Dispose()
    {
        Ticker.Dispose();
    }
}

/// <summary>
/// Hands each form that the code under test opens to Act once, on this thread's timer, as a
/// user would answer a dialog.
/// </summary>
public sealed class FormDriver : IDisposable
{
    readonly System.Windows.Forms.Timer Ticker = new System.Windows.Forms.Timer { Interval = 200 };
    /// <summary>
    /// Remembers the forms already handed over, so Act runs once per form.
    /// </summary>
    readonly HashSet<Form> Seen = new HashSet<Form>();

    public FormDriver(Action<Form> Act)
    {
        Ticker.Tick += (s, e) =>
        {
            foreach (Form F in Application.OpenForms.Cast<Form>().ToList())
                if (F.Visible && Seen.Add(F))
                    Act(F);
        };
        Ticker.Start();
    }

    public void Dispose()
    {
        Ticker.Dispose();
    }
}
