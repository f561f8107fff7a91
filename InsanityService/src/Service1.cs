/*
 * Runs a Windows service that checks registry settings and free disk space at start, builds one
 * worker per schedule subkey, then starts a main loop thread and a low-priority thread that
 * retries failed FTP uploads recorded in the registry. Status and settings are shared through
 * static ServiceStatusData fields, which local clients read through a singleton published over an
 * IPC remoting channel. LoadConfig applies process priority, log path, syslog and mail settings,
 * and SendSyslogLine filters every message by the configured verbosity. ReloadConfig waits for the
 * Idle status before rebuilding both threads, and OnStop clears the running flag, aborts the
 * threads and stops every worker.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.ServiceProcess;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using System.Runtime.Remoting.Lifetime;
using System.Net.Sockets;
using System.Net;
using System.Security.Principal;
using System.Security.AccessControl;
using lannoLio;
using Microsoft.Win32;
using System.Net.Mail;

namespace InsanityService
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Left unconnected until LoadConfig finds a SyslogHost; until then VerbosityLvl is -1, so
        /// SendSyslogLine returns before it tries to send.
        /// </summary>
        UdpClient udpcSYSLOG = new UdpClient();
        /// <summary>
        /// An empty value or "n/a" makes SendErrorMail return without sending.
        /// </summary>
        private string MailForErrorLogging = "";
        /// <summary>
        /// Loop condition for MainProc and FTP_Watcher; OnStop clears it before aborting them.
        /// </summary>
        bool running = true;
        bool NetCfg = true;
        /// <summary>
        /// A message is sent only when its level is at most this value; -1 suppresses every level
        /// used here, which range from 0 to 4.
        /// </summary>
        int VerbosityLvl = -1;
        SmtpClient smtpcErrLog = new SmtpClient("dalvodor.net");
        /// <summary>
        /// Both semaphores start at one free slot with a maximum of one; ReloadConfig holds this
        /// one while it aborts and restarts the threads.
        /// </summary>
        System.Threading.Semaphore FTPUploadSemaphore = new System.Threading.Semaphore(1, 1);
        /// <summary>
        /// Lets only one ReloadConfig run at a time.
        /// </summary>
        System.Threading.Semaphore ConfigReloadSemaphore = new System.Threading.Semaphore(1, 1);
        /// <summary>
        /// Static so that OnStop can unregister the channel that OnStart registered.
        /// </summary>
        static private IpcServerChannel channel;
        public Service1()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanPauseAndContinue = true;
            this.ServiceName = "Service1";
        }

        /// <summary>
        /// Each failed check logs what it can, calls Stop and returns before any thread starts; any
        /// exception is written to the log file and also stops the service.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                // Mono has no default credentials: there the client sends without them.
                try { this.smtpcErrLog.UseDefaultCredentials = true; } catch (NotImplementedException) { }

                // Without the base key there is nothing to configure, so the service stops at
                // once.
                if (Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity", false) == null)
                {
                    Stop();
                    return;
                }

                // Threads are only created here and start after every check passes; the main
                // thread is a foreground thread, while the watcher is a background thread and does
                // not keep the process alive.
                thrdMain = new Thread(new ThreadStart(MainProc));
                thrdMain.IsBackground = false;

                thrdFTPWatchDog = new Thread(new ThreadStart(FTP_Watcher));
                thrdFTPWatchDog.IsBackground = true;

                ServiceStatusData.TimeStarted = DateTime.Now;
                if (!InsanityWorker.LoadStaticConfig()) { 
                    Stop(); 
                    return;
                }
                SendSyslogLine("Service is starting", 0);

                // Takes the root of the drive holding the system directory, for example C:\Windows
                // gives C:\, and falls back to the directory separator when that path is empty.
                DriveInfo diSysDrive = new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : Path.DirectorySeparatorChar.ToString()));
                // 200 * 1024 * 1024 is 209,715,200 bytes.
                if (diSysDrive.AvailableFreeSpace < 200 * 1024 * 1024)
                { 
                    FileTools.WriteLineToFile("Less than 200MB available on system drive!", ServiceStatusData.LogPos, false);
                    SendSyslogLine("Not enough free space on system drive", 1);
                    Stop();
                    return;
                }

                ServiceStatusData.ServiceVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // Each subkey is one schedule; if the schedules key is missing, rkSchedule is
                // null, GetSubKeyNames throws and the catch below stops the service.
                using (RegistryKey rkSchedule = Registry.LocalMachine.OpenSubKey("software\\callaren\\Insanity\\schedules", true))
                {
                    string[] ssBackups = rkSchedule.GetSubKeyNames();
                    // Sized to the subkey count; with no schedules the array is empty and OnStop
                    // has no workers to stop.
                    ServiceStatusData.Workers = new InsanityWorker[ssBackups.GetLength(0)];
                    int i = 0;
                    foreach (string s in ssBackups)
                    {
                        ServiceStatusData.Workers[i] = new InsanityWorker("software\\callaren\\Insanity\\schedules\\" + s);
                        // The post-increment checks the worker just stored, and the first schedule
                        // that fails the space check stops the service.
                        if (!ServiceStatusData.Workers[i++].CheckForAvailableSpace())
                        {
                            FileTools.WriteLineToFile("Incorrect configuration (available space for backups>available space on selected drive)!", ServiceStatusData.LogPos, false);
                            SendSyslogLine("Incorrect configuration", 1);
                            Stop();
                            return;
                        }
                    }
                }
                // Syslog host and verbosity are set here, so only the status lines from this point
                // on can reach syslog; the returned bool is not checked.
                LoadConfig();

                SendSyslogLine("Starting config thread", 2);

                SendSyslogLine("Starting main thread", 2);
                thrdMain.Start();

                thrdFTPWatchDog.Priority = ThreadPriority.Lowest;
                SendSyslogLine("Starting FTP WatchDog", 2);
                thrdFTPWatchDog.Start();

                FileTools.WriteLineToFile(ChannelServices.RegisteredChannels.GetLength(0).ToString(), "C:\\spam.log", false);

                // portName is the pipe name clients connect to, and exclusiveAddressUse false does
                // not demand sole use of that name.
                System.Collections.IDictionary properties = new System.Collections.Hashtable();
                properties["portName"] = "InsanityIPC";
                properties["exclusiveAddressUse"] = false;

                // The deny entry for the SID given as a string is added first, then allow entries
                // for built-in Administrators and Power Users; an access mask of -1 sets every
                // bit, granting all rights.
                SecurityIdentifier FullControlSID = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                SecurityIdentifier AllAccessSID = new SecurityIdentifier(WellKnownSidType.BuiltinPowerUsersSid, null);
                SecurityIdentifier BadGuysSID = new SecurityIdentifier("S-1-5-2");
                DiscretionaryAcl dacl = new DiscretionaryAcl(false, false, 1);
                dacl.AddAccess(AccessControlType.Deny, BadGuysSID, -1, InheritanceFlags.None, PropagationFlags.None);
                dacl.AddAccess(AccessControlType.Allow, FullControlSID, -1, InheritanceFlags.None, PropagationFlags.None);
                dacl.AddAccess(AccessControlType.Allow, AllAccessSID, -1, InheritanceFlags.None, PropagationFlags.None);

                // Owner and group are null and flagged as defaulted; with the DACL present, only
                // the listed accounts are granted access to the channel.
                CommonSecurityDescriptor secDesc = new CommonSecurityDescriptor(false, false, ControlFlags.OwnerDefaulted | ControlFlags.GroupDefaulted | ControlFlags.DiscretionaryAclPresent, null, null, null, dacl);
                channel = CreateChannel(properties, secDesc);
                ChannelServices.RegisterChannel(channel, false);

                // Singleton mode means every remote client call is served by one shared
                // ServiceStatusClass instance at this URI.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(ServiceStatusClass),
                                   "InsanityServiceStatusClass", WellKnownObjectMode.Singleton);
            }
            catch (Exception ex)
            {
                FileTools.WriteLineToFile(ex.ToString(), ServiceStatusData.LogPos, false);
                Stop();
            }
        }

        /// <summary>
        /// Tries the channel with the security descriptor and, when that constructor is not
        /// available at run time, falls back to a channel built from the properties alone.
        /// </summary>
        static IpcServerChannel CreateChannel(System.Collections.IDictionary properties, CommonSecurityDescriptor secDesc)
        {
            try
            {
                return CreateSecuredChannel(properties, secDesc);
            }
            catch (MissingMethodException)
            {
                // Mono has no constructor that takes a security descriptor.
                return new IpcServerChannel(properties, null);
            }
        }

        /// <summary>
        /// NoInlining keeps the three-argument constructor in its own method, so a missing
        /// constructor surfaces as MissingMethodException when this method is compiled at the call
        /// inside CreateChannel's try; if inlined, the failure would arise while compiling
        /// CreateChannel itself, outside the catch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static IpcServerChannel CreateSecuredChannel(System.Collections.IDictionary properties, CommonSecurityDescriptor secDesc)
        {
            return new IpcServerChannel(properties, null, secDesc);
        }

        /// <summary>
        /// Every ten minutes, walks value pairs under FailedUploads: a value holds a local file
        /// path and its companion "&lt;value&gt; name" holds the remote file name. Each file is
        /// uploaded to FTP_Url plus that name, and both values are deleted; a file that no longer
        /// exists is dropped without uploading.
        /// </summary>
        void FTP_Watcher()
        {
            try
            {
                string sFilePath = "c:\\nqmatakyvfile.txt";
                string sFileName = "file.backup";
                // Created if absent so that the OpenSubKey in the loop does not return null.
                if (Registry.LocalMachine.OpenSubKey(@"software\callaren\insanity\FailedUploads", false) == null)
                {
                    Registry.LocalMachine.CreateSubKey(@"software\callaren\insanity\FailedUploads");
                }
                RegistryKey rkFailedUploads;
                while (running)
                {
                    rkFailedUploads = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\FailedUploads", true);
                    String[] ssFailedUploads = rkFailedUploads.GetValueNames();
                    foreach (String s in ssFailedUploads)
                    {
                        // Skips companion entries, matching case-insensitively; for a value "job1"
                        // the loop reads "job1 name", and any path value whose own name contains
                        // "name" is skipped as well.
                        if (s.ToUpper().IndexOf("NAME") < 0)
                        {
                            // Waits half a second before each upload.
                            Thread.Sleep(500);
                            // Defaults apply if a value vanishes between GetValueNames and
                            // GetValue.
                            sFilePath = (string)rkFailedUploads.GetValue(s, "c:\\nqmatakyvfile.txt");
                            sFileName = (string)rkFailedUploads.GetValue(s + " name", "file.backup");
                            try
                            {
                                if (File.Exists(sFilePath))
                                {
                                    using (WebClient wcFTPUpload = new WebClient())
                                    {
                                        wcFTPUpload.UploadFile(InsanityWorker.FTP_Url + sFileName, sFilePath);
                                    }
                                }
                                // Passing false means no exception if either value is already
                                // gone.
                                rkFailedUploads.DeleteValue(s, false);
                                rkFailedUploads.DeleteValue(s + " name", false);
                            }
                            // A failed upload stays recorded for the next pass.
                            catch (WebException ex) { UnhandledExceptionHandler(ex); }
                        }
                    }
                    // The key is flushed and closed on each pass, reopened on the next; 10 * 60 *
                    // 1000 is 600,000 ms, and an abort during the sleep ends the thread through
                    // the ThreadAbortException catch.
                    rkFailedUploads.Flush();
                    rkFailedUploads.Close();
                    Thread.Sleep(10 * 60 * 1000);
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { UnhandledExceptionHandler(ex); }
        }

        /// <summary>
        /// Publishes the status and its change time through ServiceStatusData and sends it at level
        /// 4, the most verbose level used in this class.
        /// </summary>
        private void SetStatus(string Status)
        {
            ServiceStatusData.CurrentStatusOfService = Status;
            ServiceStatusData.LastStatusChangeOfService = DateTime.Now;
            SendSyslogLine(Status, 4);
        }
        Thread thrdMain;
        Thread thrdFTPWatchDog;

        /// <summary>
        /// Polls every 500 ms until the status starts with "Idle", which MainProc sets each second,
        /// then aborts and recreates both threads around LoadConfig. bFtpUploadsHeld ensures
        /// FTPUploadSemaphore is released only if it was taken, and any exception is swallowed.
        /// </summary>
        void ReloadConfig()
        {
            ConfigReloadSemaphore.WaitOne();
            bool bFtpUploadsHeld = false;
            try
            {
                while (!ServiceStatusData.CurrentStatusOfService.StartsWith("Idle"))
                {
                    Thread.Sleep(500);
                }
                FTPUploadSemaphore.WaitOne();
                bFtpUploadsHeld = true;
                thrdMain.Abort();
                thrdFTPWatchDog.Abort();
                thrdMain = new Thread(new ThreadStart(MainProc));
                LoadConfig();
                thrdFTPWatchDog = new Thread(new ThreadStart(FTP_Watcher));
                thrdFTPWatchDog.IsBackground = true;
                thrdFTPWatchDog.Priority = ThreadPriority.Lowest;
                thrdFTPWatchDog.Start();
                thrdMain.Start();
            }
            catch { }
            finally
            {
                ConfigReloadSemaphore.Release();
                if (bFtpUploadsHeld)
                    FTPUploadSemaphore.Release();
            }
        }

        /// <summary>
        /// Sets the status to Idle once a second until running is cleared; an abort ends the loop
        /// without logging.
        /// </summary>
        void MainProc()
        {
            SetStatus("EnteringBackUpLoop");
            try
            {
                SetStatus("Idle");
                while (running)
                {
                    SetStatus("Idle");
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                UnhandledExceptionHandler(ex);
            }

        }

        /// <summary>
        /// Returns false after logging when the key is missing or a value has an unexpected type,
        /// since the int and string casts then throw; LastConfigOfService is stamped in either
        /// case.
        /// </summary>
        bool LoadConfig()
        {
            string SyslogHost = "";
            RegistryKey rkHKLM = null;
            try
            {
                rkHKLM = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity", true);
                // Values 0 to 4 map to Idle, BelowNormal, Normal, AboveNormal and High; a missing
                // value defaults to 2, and any other number also gives Normal.
                switch ((int)rkHKLM.GetValue("Priority", 2))
                {
                    case 0:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Idle;
                        break;
                    case 1:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.BelowNormal;
                        break;
                    case 2:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Normal;
                        break;
                    case 3:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;
                        break;
                    case 4:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
                        break;
                    default:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Normal;
                        break;
                }
                // Missing defaults to 1, so NetCfg is true; only values of zero or below make it
                // false.
                NetCfg = ((int)rkHKLM.GetValue("NetCfg", 1) > 0);

                ServiceStatusData.LogPos = (string)rkHKLM.GetValue("LogPos", "c:\\backups.log");
                // "n/a" stands for no syslog host; otherwise Connect fixes the target that Send
                // uses, with 514 as the default port.
                if ((SyslogHost = (string)rkHKLM.GetValue("SyslogHost", "n/a")) != "n/a")
                {
                    udpcSYSLOG.Connect(SyslogHost, (int)rkHKLM.GetValue("SyslogPort", 514));
                    VerbosityLvl = (int)rkHKLM.GetValue("SyslogVerbosity", -1);
                }
                else
                {
                    VerbosityLvl = -1;
                }
                MailForErrorLogging = (string)rkHKLM.GetValue("MailForErrorLogging", "n/a");
                rkHKLM.Close();
            }
            catch (ThreadAbortException)
            {
                return false;
            }
            catch (Exception ex)
            {
                UnhandledExceptionHandler(ex);
                return false;
            }
            finally
            {
                if (rkHKLM != null)
                    rkHKLM.Close();
                ServiceStatusData.LastConfigOfService = DateTime.Now;
            }
            return true;
        }

        /// <summary>
        /// The channel is unregistered first so no new remote calls arrive; running is cleared and
        /// the threads get 300 ms to see it before being aborted, then each worker is stopped, with
        /// log lines before and after.
        /// </summary>
        protected override void OnStop()
        {
            try
            { 
                if (channel != null)
                {
                    ChannelServices.UnregisterChannel(channel);
                }
                running = false;
                Thread.Sleep(300);
                thrdMain.Abort();

                thrdFTPWatchDog.Abort();
                SendSyslogLine("Aborting worker threads", 0);
                FileTools.WriteLineToFile("Aborting worker threads", ServiceStatusData.LogPos, false);
                foreach (InsanityWorker IW in ServiceStatusData.Workers)
                {
                    IW.Stop();                
                }
                SendSyslogLine("Worker threads aborted. Closing service", 0);
                FileTools.WriteLineToFile("Worker threads aborted. Closing service", ServiceStatusData.LogPos, false);

            }
            catch (ThreadAbortException) { }
            catch (Exception ex) { UnhandledExceptionHandler(ex); }
        }

        /// <summary>
        /// Sends only when VerbosLvl is at most VerbosityLvl; with VerbosityLvl 2, levels 0, 1 and
        /// 2 go out and SetStatus lines at 4 do not. Characters outside ASCII become '?', and send
        /// failures are swallowed so logging never interrupts the caller.
        /// </summary>
        void SendSyslogLine(string Line, int VerbosLvl)
        {
            if (VerbosityLvl < VerbosLvl) { return; }
            try
            {
                Byte[] bBuff = System.Text.Encoding.ASCII.GetBytes(Line);
                udpcSYSLOG.Send(bBuff, bBuff.GetLength(0));
            }
            catch { }
        }

        /// <summary>
        /// Sends the full exception text to syslog at level 0, then appends it to the log file; any
        /// failure in either is ignored.
        /// </summary>
        void UnhandledExceptionHandler(Exception ex)
        {
            try
            {
                SendSyslogLine(ex.ToString(), 0);
                FileTools.WriteLineToFile(ex.ToString(), ServiceStatusData.LogPos, false);
            }
            catch { }
        }

        /// <summary>
        /// Returns without sending when the line is empty or the address is empty or "n/a";
        /// otherwise the line is used as both body and user token of an asynchronous send.
        /// </summary>
        void SendErrorMail(string Line)
        {
            if (string.IsNullOrEmpty(Line) ||
                string.IsNullOrEmpty(this.MailForErrorLogging) ||
                MailForErrorLogging.Equals("n/a")
               )
            {
                return;
            }
            smtpcErrLog.SendAsync("insanity@dalvodor.net", MailForErrorLogging, "Unhandled exception", Line, Line);
        }
    }
}
