/*
 * Defines a setup installer that, after commit, writes machine-wide registry settings for
 * Insanity, removes any earlier service registration and registers InsanityService.exe by running
 * InstallUtil.exe. Before uninstall it only removes the service. Every path is built from the
 * directory of the running assembly, so InstallUtil.exe and InsanityService.exe must sit beside
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Configuration.Install;
using System.ComponentModel;
using Microsoft.Win32;
using System.Diagnostics;

/// <summary>
/// RunInstaller(true) lets InstallUtil and setup projects find and run this installer class.
/// </summary>
[RunInstaller(true)]
public class InsanityInstaller : Installer
{
    private string CurrPath;
    public InsanityInstaller()
    {
        CurrPath =Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        this.Committed += new InstallEventHandler(InsanityInstaller_Committed);
        this.Committing += new InstallEventHandler(InsanityInstaller_Committing);
        this.BeforeUninstall += new InstallEventHandler(InsanityInstaller_BeforeUninstall);
    }
    /// <summary>
    /// Fills only settings that are missing or point at something absent, so a reinstall keeps
    /// values that still resolve. Each lookup's default names a path meant not to exist, so a
    /// missing value takes the same branch as a stale one. For example, with no BackupDir set,
    /// BackupDir becomes the install folder followed by GbakArc and a separator. Any exception ends
    /// the method silently, and values written before it stay.
    /// </summary>
    private void InitialAutoConfig()
    {
        try
        {
            RegistryKey MyReg = Registry.LocalMachine.CreateSubKey(@"software\callaren\Insanity");
            if (MyReg.GetValue("ConfigVersion") == null)
                MyReg.SetValue("ConfigVersion", "2.0.0", RegistryValueKind.String);
            // The schedules key holds one subkey per gbak configuration, which the selection
            // dialog lists.
            MyReg.CreateSubKey("schedules").Close();
            if (!Directory.Exists(MyReg.GetValue("BackupDir", @"C:\nonexistantdir\").ToString()))
                MyReg.SetValue("BackupDir", CurrPath + Path.DirectorySeparatorChar + "GbakArc" + Path.DirectorySeparatorChar, RegistryValueKind.String);
            if (!Directory.Exists(MyReg.GetValue("N_BackupDir", @"C:\nonexistantdir2\").ToString()))
                MyReg.SetValue("N_BackupDir", CurrPath + Path.DirectorySeparatorChar + "NBackupArc" + Path.DirectorySeparatorChar, RegistryValueKind.String);
            if (!Directory.Exists(MyReg.GetValue("TempDir", @"C:\nonexistanttempdir\").ToString()))
                MyReg.SetValue("TempDir", CurrPath + Path.DirectorySeparatorChar + "Temp" + Path.DirectorySeparatorChar, RegistryValueKind.String);
            // The dialogs write into these folders before the service has made them.
            foreach (string Dir in new string[] { "BackupDir", "N_BackupDir", "TempDir" })
                Directory.CreateDirectory(MyReg.GetValue(Dir).ToString());
            // A file setting is reset whenever its file is absent, so LogPos points back to the
            // install folder until a log file exists at the stored path.
            if (!File.Exists(MyReg.GetValue("LogPos", @"C:\nonexistantlogfile.log").ToString()))
                MyReg.SetValue("LogPos", Path.Combine(CurrPath, "insanity.log"));
            if (!File.Exists(MyReg.GetValue("GbakPos", @"C:\nonexistantgbak.exe").ToString()))
                MyReg.SetValue("GbakPos", Path.Combine(CurrPath, "gbak.exe"));
            if (!File.Exists(MyReg.GetValue("NbackupPos", @"C:\nonexistantnbackup.exe").ToString()))
                MyReg.SetValue("NbackupPos", Path.Combine(CurrPath, "nbackup.exe"));
            MyReg.Flush();
            MyReg.Close();
        }
        catch {}
    }

    void InsanityInstaller_BeforeUninstall(object sender, InstallEventArgs e)
    {
        RemoveExistingService();
    }

    /// <summary>
    /// Stops the service if it is running, then runs InstallUtil -u on InsanityService.exe and
    /// waits. Errors are swallowed; if no such service exists, reading Status throws and the
    /// uninstall run is skipped.
    /// </summary>
    void RemoveExistingService()
    {
        try
        {
            ServiceController SvcController = new ServiceController("Isanity");
            SvcController.Refresh();
            if (SvcController.Status == ServiceControllerStatus.Running)
                SvcController.Stop();
            SvcController.Close();
            ProcessStartInfo RemovePsi = new ProcessStartInfo(CurrPath + @"\InstallUtil.exe","\"" + CurrPath + @"\InsanityService.exe"+"\"" + " -u");
            RemovePsi.WindowStyle = ProcessWindowStyle.Hidden;
            Process RemoveProc = Process.Start(RemovePsi);
            RemoveProc.WaitForExit();    
        }
        catch{}
    }

    private void InsanityInstaller_Committing(object sender, InstallEventArgs e)
    {
        
    }
    /// <summary>
    /// Settings are written before the service is registered, and any old registration is removed
    /// first so the new InstallUtil run starts without one.
    /// </summary>
    private void InsanityInstaller_Committed(object sender, InstallEventArgs e)
    {
        InitialAutoConfig();
        RemoveExistingService();
        ProcessStartInfo psi = new ProcessStartInfo(CurrPath + @"\InstallUtil.exe", "\"" + CurrPath + @"\InsanityService.exe" + "\"");
        psi.WindowStyle = ProcessWindowStyle.Hidden;
        Process proc = Process.Start(psi);
        proc.WaitForExit();    
    }
    /// <summary>
    /// These overrides only call the base; base Commit raises Committed, where the work is done.
    /// </summary>
    public override void Install(IDictionary savedState)
    {
        base.Install(savedState);
    }
    public override void Commit(IDictionary savedState)
    {
        base.Commit(savedState);
    }
    public override void Rollback(IDictionary savedState)
    {
        base.Rollback(savedState);
    }
}
