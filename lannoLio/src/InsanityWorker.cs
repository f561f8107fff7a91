/*
 * Runs scheduled backups of one database job per instance, with each job configured under its own
 * registry key. LoadStaticConfig fills the static settings that all instances share, including
 * tool paths, default directories, the gbak argument pattern, and the FTP, syslog and mail
 * targets. It has to run before any instance loads, because LoadInstanceConfig formats its command
 * lines from that pattern and builds its directories from those defaults. The constructor then
 * starts a foreground thread, MainProc, which first reruns backups still marked in progress and
 * then sleeps toward each scheduled time of day. Each due entry runs gbak or nbackup into the temp
 * directory, compresses the result into the job's directory, and hands it to an FTP upload thread
 * and the mirror copy.
 */
using System;
using System.Text;
using System.Threading;
using System.Net;
using System.Diagnostics;
using System.Net.Sockets;
using Microsoft.Win32;
using System.IO;
using KellermanSoftware.SharpZipWrapper;

//remember to always use the interlocked class to access all vars that are private to the object, but are being alterd by public method

namespace lannoLio
{
    /// <summary>
    /// One instance per registry job key. Static members hold settings shared by every instance;
    /// instance members hold the job's command lines, directories, size limits and schedule.
    /// </summary>
    public class InsanityWorker
    {
        #region New Version
            /// <summary>
            /// Signatures of the five events below. Handlers run on the thread that raises them,
            /// which is the worker thread except for the upload event, raised on the upload thread.
            /// </summary>
            public delegate void InsanityWorkerStatusChangedEventHandler( object sender );
            public delegate void InsanityWorkerBackupDoneEventHandler( object sender, string sBackupName );
            public delegate void InsanityWorkerUnhandledExceptionHandler( object sender, Exception ex );
            public delegate void InsanityWorkerUploadedViaFtpEventHandler( object sender, string Filename, DateTime TimeOfUpload );
            public delegate void InsanityWorkerFailedUploadViaFtpEventHandler( object sender, string Filename );
            /// <summary>
            /// Raised from SetStatus while its semaphore is held. BackupDone is raised by
            /// OnBackupDone, UnhandledException by UnhandledExceptionHandler, UploadedViaFtp by the
            /// upload thread after a successful transfer, and FailedUploadViaFtp by
            /// OnFtpUploadFailed.
            /// </summary>
            public event InsanityWorkerStatusChangedEventHandler InsanityWorkerStatusChangedEvent;
            public event InsanityWorkerBackupDoneEventHandler InsanityWorkerBackupDoneEvent;
            public event InsanityWorkerUnhandledExceptionHandler InsanityWorkerUnhandledExceptionEvent;
            public event InsanityWorkerUploadedViaFtpEventHandler InsanityWorkerUploadedViaFtpEvent;
            public event InsanityWorkerFailedUploadViaFtpEventHandler InsanityWorkerFailedUploadViaFtpEvent;

            /// <summary>
            /// The static fields from here on are shared by all instances and are overwritten by
            /// each LoadStaticConfig call.
            /// </summary>
            private static bool bUseLZMA = false;
            private static bool bStaticFtpNames = false;
            /// <summary>
            /// SendSyslogLine sends a line only when this is at least the line's level. At -1 every
            /// level used here (1 and 3) is suppressed.
            /// </summary>
            private static int iVerbosityLvl = -1;
            /// <summary>
            /// Extra FTP attempts: the upload loop runs for i from 0 to this value inclusive, so 0
            /// gives one attempt and 2 gives three.
            /// </summary>
            private static int iFTP_Retry = 0;
            private static int iZipCompressionLvl = 6;
            /// <summary>
            /// Size threshold in bytes; a temp backup strictly larger than this is compressed with
            /// LZMA, otherwise with zip. At -1, every existing file qualifies, since lengths are
            /// never negative.
            /// </summary>
            private static long iLZMA_Above = -1;
            private static string sDefaultGbakDir = "";
            private static string sDefaultNbackupDir = "";
            private static string sFS_MirrorPath = "";
            private static string sTempDir = "";
            /// <summary>
            /// Log file that exception texts, upload notes, nbackup output and unlock attempts are
            /// appended to.
            /// </summary>
            private static string sLogPos = @"c:\backups.log";
            private static string sGbakPos = "";
            private static string sNBackupPos = "";
            /// <summary>
            /// Replaced by LoadStaticConfig. Instance config formats it with user, password, host
            /// and database path, and passes "{0}" and "{1}" as the last arguments so those slots
            /// survive for the file names.
            /// </summary>
            private static string sRunStringPattern = "-U {0} -P {1} -B {2} \"{3}\" \"{4}\"";
            private static string sFTP_URL = "";
            /// <summary>
            /// "n/a", null or empty makes SendErrorMail return without sending.
            /// </summary>
            private static string sMailForErrorLogging = "n/a";
            /// <summary>
            /// Eight compressor settings filled by LoadStaticConfig when LZMA is enabled. Each
            /// compression receives a clone of this array.
            /// </summary>
            private static object[] LZMA_Properties = new object[8];
            /// <summary>
            /// One shared client; SendErrorMail locks on it so sends from different instances do
            /// not overlap.
            /// </summary>
            private static System.Net.Mail.SmtpClient smtpcErrLog = new System.Net.Mail.SmtpClient("mail.example");

            /// <summary>
            /// Count 1, so this works as a mutex held for the whole of LoadStaticConfig.
            /// </summary>
            private static Semaphore semStaticSettingChanges = new Semaphore( 1, 1 );
            /// <summary>
            /// Static, so it allows only one FTP upload at a time across all instances; other
            /// upload threads wait in _UploadFile.
            /// </summary>
            private static Semaphore semFTP_Uploads = new Semaphore( 1, 1 );
            #region changeable Properties
                #region static
                    /// <summary>
                    /// Value in bytes. The setter swaps with Interlocked as the note at the top of
                    /// the file asks; the getter reads the field directly.
                    /// </summary>
                    public static long LZMA_Above
                    {
                        get
                        {
                            return iLZMA_Above;
                        }
                        set
                        {
                            Interlocked.Exchange( ref iLZMA_Above, value );
                        }
                    }
                    /// <summary>
                    /// Number of retries after the first FTP attempt, not the total number of
                    /// attempts.
                    /// </summary>
                    public static int FTP_RetryCount
                    {
                        get
                        {
                            return iFTP_Retry;
                        }
                        set
                        {
                            Interlocked.Exchange( ref iFTP_Retry, value );
                        }
                    }
                    /// <summary>
                    /// Level handed to ZipHelper.AddFilesToZip when a backup is not compressed with
                    /// LZMA.
                    /// </summary>
                    public static int ZipCompressionLvl
                    {
                        get
                        {
                            return iZipCompressionLvl;
                        }
                        set
                        {
                            Interlocked.Exchange( ref iZipCompressionLvl, value );
                        }
                    }
                    /// <summary>
                    /// Every log write in this class goes to this path.
                    /// </summary>
                    public static string LogPos
                    {
                        get
                        {
                            return sLogPos;
                        }
                        set
                        {
                            Interlocked.Exchange( ref sLogPos, value );
                        }
                    }
                    /// <summary>
                    /// Executable started by CreateBackUp for full backups.
                    /// </summary>
                    public static string GbakPos
                    {
                        get
                        {
                            return sGbakPos;
                        }
                        set
                        {
                            Interlocked.Exchange( ref sGbakPos, value );
                        }
                    }
                    /// <summary>
                    /// Executable for incremental backups and for unlocking the database with -N.
                    /// </summary>
                    public static string NbackupPos
                    {
                        get
                        {
                            return sNBackupPos;
                        }
                        set
                        {
                            Interlocked.Exchange( ref sNBackupPos, value );
                        }
                    }
                    /// <summary>
                    /// Directory prefix for CopyFile, which appends the file name without adding a
                    /// separator, so the value needs a trailing separator.
                    /// </summary>
                    public static string FileSystemMirror
                    {
                        get
                        {
                            return sFS_MirrorPath;
                        }
                        set
                        {
                            Interlocked.Exchange( ref sFS_MirrorPath, value );
                        }
                    }
                    /// <summary>
                    /// Threshold compared in SendSyslogLine. LoadStaticConfig resets it to -1 when
                    /// no syslog host is configured.
                    /// </summary>
                    public static int VerbosityLvl
                    {
                        get
                        {
                            return iVerbosityLvl;
                        }
                        set
                        {
                            Interlocked.Exchange( ref iVerbosityLvl, value );
                        }
                    }
                #endregion
                #region instance
                    /// <summary>
                    /// Passed with ExpectedIncreaseType to FileTools.LimitDirSize before each
                    /// backup.
                    /// </summary>
                    public int ExpectedIncrease
                    {
                        get
                        {
                            return iExpectedInc;
                        }
                        set
                        {
                            Interlocked.Exchange( ref iExpectedInc, value );
                        }
                    }
                    /// <summary>
                    /// Unit of ExpectedIncrease; "%" is what LoadInstanceConfig uses when the
                    /// registry value is missing.
                    /// </summary>
                    public string ExpectedIncreaseType
                    {
                        get
                        {
                            return sExpectedIncType;
                        }
                        set
                        {
                            Interlocked.Exchange( ref sExpectedIncType, value );
                        }
                    }
                #endregion
            #endregion
            #region get only properties
                #region static
                    /// <summary>
                    /// Raw gbak and nbackup output is written here before compression. File names
                    /// are appended directly, so the value needs a trailing separator for the files
                    /// to land inside the directory.
                    /// </summary>
                    public static string TempDir
                    {
                        get
                        {
                            return sTempDir;
                        }
                    }
                #endregion
                #region instance
                    /// <summary>
                    /// Full path of the default gbak directory plus the alias, ending in a
                    /// separator, for example C:\b\backup\ for alias "backup".
                    /// </summary>
                    public string BackupDir
                    {
                        get
                        {
                            return sBackupDir;
                        }
                    }
                    /// <summary>
                    /// Instance gbak arguments, with {0} still open for the temp .fbk path and {1}
                    /// for its log path; CreateBackUp fills both.
                    /// </summary>
                    public string GbakRunString
                    {
                        get
                        {
                            return sRunString;
                        }
                    }
                    /// <summary>
                    /// Instance nbackup arguments with {0} for the level and {1} for the temp path
                    /// without extension, to which ".nbk" is already added. Only set for a local
                    /// database.
                    /// </summary>
                    public string NbackupRunString
                    {
                        get
                        {
                            return sIncRunString;
                        }
                    }
                    /// <summary>
                    /// Returns the live schedule array, not a copy.
                    /// </summary>
                    public BackUpInfo[] BackUpInfoArray
                    {
                        get
                        {
                            return BackUpTimeSpans;
                        }
                    }
                    /// <summary>
                    /// Time of day of the entry MainProc is waiting for. Before a schedule has
                    /// loaded, the array is null and this getter throws.
                    /// </summary>
                    public TimeSpan NextBackupTime
                    {
                        get
                        {
                            return BackUpTimeSpans[ iNextBackUpID ].TS;
                        }
                    }
                    public string AbsolutePathToDataBase
                    {
                        get
                        {
                            return sAbsolutePathToDatabase;
                        }
                    }
                    /// <summary>
                    /// Last text given to SetStatus; it reads "Wrong" until the worker thread first
                    /// sets a status.
                    /// </summary>
                    public string CurrentStatus
                    {
                        get
                        {
                            return sCurrentStatus;
                        }
                    }
                    /// <summary>
                    /// Set true only when the constructor starts the thread, and false by Stop. The
                    /// loop exiting through an exception does not clear it.
                    /// </summary>
                    public bool IsRunning
                    {
                        get
                        {
                            return bRunning;
                        }
                    }
                    public string Alias
                    {
                        get
                        {
                            return sAlias;
                        }
                    }
                    /// <summary>
                    /// Stays DateTime.MinValue when the constructor returned before starting the
                    /// thread.
                    /// </summary>
                    public DateTime TimeStarted
                    {
                        get
                        {
                            return dtTimeStarted;
                        }
                    }
                    /// <summary>
                    /// Subkey path under HKEY_LOCAL_MACHINE that this job reads and writes.
                    /// </summary>
                    public string RegistryKey
                    {
                        get
                        {
                            return sRegistryKeyName;
                        }
                    }
                    /// <summary>
                    /// Contains the FTP user name and decrypted password in URL form.
                    /// </summary>
                    public static string FTP_Url
                    {
                        get
                        {
                            return sFTP_URL;
                        }
                    }
                    public DateTime LastConfigured
                    {
                        get
                        {
                            return dtLastConfig;
                        }
                    }
                    public DateTime LastStatusChange
                    {
                        get
                        {
                            return dtLastStatusChange;
                        }
                    }
                #endregion
            #endregion

        #endregion

        #region public methods
            #region init
                //constructor
                public InsanityWorker( string RegKeyName )
                {
                    // Both semaphores must exist before LoadInstanceConfig runs, because it waits
                    // on semInstanceSettingChanges and its status calls lead to semStatusChanges.
                    semStatusChanges = new Semaphore( 1, 1 );
                    semInstanceSettingChanges = new Semaphore( 1, 1 );
                    sRegistryKeyName = RegKeyName;
                    // With no usable config or schedule, the object stays constructed but idle: no
                    // thread, IsRunning false.
                    if ( !LoadInstanceConfig() || BackUpTimeSpans == null )
                        return;
                    thrdMain = new Thread( MainProc );
                    // A foreground thread keeps the process alive until the loop ends or Stop
                    // aborts it.
                    thrdMain.IsBackground = false;
                    dtTimeStarted = DateTime.Now;
                    bRunning = true;
                    thrdMain.Start();
                }
                /// <summary>
                /// Reads the shared settings from a fixed key opened for writing. It returns false
                /// when the key is missing, when ConfigVersion is not exactly "2.0.0", or when any
                /// read, cast or directory creation throws.
                /// </summary>
                public static bool LoadStaticConfig()
                {
                    string sTemp = "";
                    RegistryKey reg = Registry.LocalMachine.OpenSubKey( @"software\callaren\Insanity", true );
                    if ( reg == null )
                        return false;
                    try
                    {
                        // Taken inside try so the finally block always releases it; the early
                        // return for a missing key happens before the wait and needs no release.
                        semStaticSettingChanges.WaitOne();
                        if ( !( (string)reg.GetValue( "ConfigVersion", "0.0.0" ) ).Equals( "2.0.0" ) )
                        {
                            reg.Close();
                            return false;
                        }
                        // Registry DWORDs are unboxed as int. A value stored with another kind
                        // throws InvalidCastException, which the bare catch turns into a false
                        // result.
                        bStaticFtpNames = ( (int)reg.GetValue( "FTP_NameStatic", 0 ) ) > 0;
                        Interlocked.Exchange( ref iZipCompressionLvl, (int)reg.GetValue( "CompressionLevel", 6 ) );
                        Interlocked.Exchange( ref sDefaultGbakDir, (string)reg.GetValue( "BackupDir", Defaults.GetDefaultGbakDir() ) );
                        Interlocked.Exchange( ref sDefaultNbackupDir, (string)reg.GetValue( "N_BackupDir", Defaults.GetDefaultNbackupDir() ) );
                        // The default directories are created before Path.GetFullPath normalizes
                        // them at the end of the method.
                        if ( !Directory.Exists( sDefaultGbakDir ) )
                            Directory.CreateDirectory( sDefaultGbakDir );
                        if ( !Directory.Exists( sDefaultNbackupDir ) )
                            Directory.CreateDirectory( sDefaultNbackupDir );
                        Interlocked.Exchange( ref sTempDir, (string)reg.GetValue( "TempDir", Defaults.GetDefaultTempDir() ) );
                        if ( !Directory.Exists( TempDir ) )
                            Directory.CreateDirectory( TempDir ); 
                        Interlocked.Exchange( ref sLogPos, (string)reg.GetValue( "LogPos", Defaults.GetDefaultLogPos() ) );
                        Interlocked.Exchange( ref sGbakPos, (string)reg.GetValue( "GbakPos", @"C:\Program Files\Firebird\Firebird_2_0\bin\gbak.exe" ) );
                        Interlocked.Exchange( ref sNBackupPos, (string)reg.GetValue( "NbackupPos", @"C:\Program Files\Firebird\Firebird_2_0\bin\nbackup.exe" ) );
                        sFTP_URL = string.Format( System.Threading.Thread.CurrentThread.CurrentCulture, "ftp://{0}:{1}@{2}/",
                            Uri.EscapeDataString( (string)reg.GetValue( "FTP_User", "user" ) ), Uri.EscapeDataString( Security.DecryptStr( (string)reg.GetValue( "FTP_Pass", "" ), "ENCRYPTION_KEY_PLACEHOLDER" ) ),
                            (string)reg.GetValue( "FTP_Path", "ftp.example" ) );
                        sFS_MirrorPath = (string)reg.GetValue( "FS_MirrorPath", @"D:\backupsmirror\" );
                        iFTP_Retry = (int)reg.GetValue( "FTP_Retry", 0 );
                        bUseLZMA = ( (int)reg.GetValue( "LZMA", 1 ) ) > 0;
                        if ( bUseLZMA )
                        {
                            // The value read from LZMA_D is raised to at least 8 before use.
                            LZMA_Properties[ 0 ] = (int)reg.GetValue( "LZMA_D", 23 );
                            if ( (int)LZMA_Properties[ 0 ] < 8 )
                                LZMA_Properties[ 0 ] = 8;
                            LZMA_Properties[ 1 ] = (int)reg.GetValue( "LZMA_PB", 2 );
                            LZMA_Properties[ 2 ] = (int)reg.GetValue( "LZMA_LCB", 3 );
                            LZMA_Properties[ 3 ] = (int)reg.GetValue( "LZMA_LPB", 0 );
                            LZMA_Properties[ 4 ] = (int)reg.GetValue( "LZMA_CM", 1 );
                            LZMA_Properties[ 5 ] = (int)reg.GetValue( "LZMA_FB", 128 );
                            LZMA_Properties[ 6 ] = (string)reg.GetValue( "LZMA_MF", "bt4" );
                            // The last slot is always false.
                            LZMA_Properties[ 7 ] = false;
                            // Shifting left by 10 multiplies kilobytes by 1024, so 512 becomes
                            // 524288 bytes, and the default -1 becomes -1024, which still lets
                            // every file use LZMA.
                            LZMA_Above = Convert.ToInt64( reg.GetValue( "LZMA_Above", -1 ), System.Threading.Thread.CurrentThread.CurrentCulture ) << 10; // KB > bytes
                        }
                        // The pattern is rebuilt from scratch on each load so flags never
                        // accumulate. Slots are {0} user, {1} password, {2} host, {3} database
                        // path, {4} output file and {5} log file.
                        sRunStringPattern = " -user {0} -password {1} -z -v";
                        if ( ( (int)reg.GetValue( "Transportable", 1 ) ) > 0 )
                            sRunStringPattern += " -t";
                        else
                            sRunStringPattern += " -nt";
                        if ( ( (int)reg.GetValue( "GarbageCollect", 1 ) ) > 0 )
                            sRunStringPattern += " -g";
                        if ( ( (int)reg.GetValue( "Convert", 0 ) ) > 0 )
                            sRunStringPattern += " -co";
                        if ( ( (int)reg.GetValue( "IgnoreCheckSum", 0 ) ) > 0 )
                            sRunStringPattern += " -ig";
                        if ( ( (int)reg.GetValue( "IgnoreLimbo", 0 ) ) > 0 )
                            sRunStringPattern += " -l";
                        if ( ( (int)reg.GetValue( "MetadataOnly", 0 ) ) > 0 )
                            sRunStringPattern += " -m";
                        // Only a Compression value below 1 adds -e; other switches are added when
                        // their DWORD is above 0.
                        if ( ( (int)reg.GetValue( "Compression", 1 ) ) < 1 )
                            sRunStringPattern += " -e";
                        sRunStringPattern += " {2}:\"{3}\" \"{4}\" -y \"{5}\"";
                        // "n/a" is the marker for no syslog host, which also forces verbosity to
                        // -1.
                        sTemp = (string)reg.GetValue( "SyslogHost", "n/a" );
                        if ( sTemp != "n/a" )
                        {
                            // The client is bound to that host and port, so later Send calls need
                            // no endpoint.
                            udpcSysLog = new UdpClient( sTemp, (int)reg.GetValue( "SyslogPort", 514 ) );
                            VerbosityLvl = (int)reg.GetValue( "SyslogVerbosity", -1 );
                        }
                        else
                            VerbosityLvl = -1;
                        sMailForErrorLogging = (string)reg.GetValue( "MailForErrorLogging", "n/a" );
                        // Normalized only after the directories exist; instance paths are built
                        // from these values.
                        sDefaultGbakDir = Path.GetFullPath( sDefaultGbakDir );//To correct it all
                        sDefaultNbackupDir = Path.GetFullPath( sDefaultNbackupDir );//To correct it all
                    }
                    catch ( ThreadAbortException ex ) { }
                    catch
                    {
                        // Any failure other than a thread abort gives false. The finally block
                        // still closes the key, stamps the load time and releases the semaphore.
                        return false;
                    }
                    finally
                    {
                        // Runs on every path after the wait, including the version-mismatch
                        // return, where the key was already closed once.
                        reg.Close();
                        dtLastStaticConfig = DateTime.Now;
                        semStaticSettingChanges.Release();
                    }
                    return true;
                }
                /// <summary>
                /// Loads the config from the registry
                /// </summary>
                /// <returns>true on success</returns>
                public bool LoadInstanceConfig()
                {
                    // Fills the job's command lines, schedule, directories and size limits from
                    // sRegistryKeyName. It relies on sRunStringPattern and the default directories
                    // from LoadStaticConfig.
                    string sTemp = "";
                    bool bSettingsLocked = false;
                    RegistryKey reg = null;
                    try
                    {
                        #region Checks
                            // Open Regkeyname
                            reg = Registry.LocalMachine.OpenSubKey( sRegistryKeyName, false );
                            if ( reg == null )
                                return false;
                            // ConfigVer below 1, or missing, rejects the key before any field is
                            // changed.
                            if ( ((int)reg.GetValue("ConfigVer",0)) < 1 )
                            {
                                reg.Close();
                                return false;
                            }
                            // Taken only after the checks pass; bSettingsLocked records that, so
                            // finally releases only a semaphore that was actually acquired.
                            semInstanceSettingChanges.WaitOne();
                            bSettingsLocked = true;
                            sTemp = (string)reg.GetValue( "FbHost", "127.0.0.1/3050" );
                            bLocalDatabase = sTemp.StartsWith( "127.0.0.1" );
                            sAbsolutePathToDatabase = sTemp + ":" + (string)reg.GetValue( "FbPath", "aton.fdb" );
                            if ( bLocalDatabase )
                            {
                                string sUser = (string)reg.GetValue( "FbUser", "SYSDBA" );
                                string sPass = Security.DecryptStr( (string)reg.GetValue( "FbPass", "" ), "ENCRYPTION_KEY_PLACEHOLDER" );
                                string sPath = (string)reg.GetValue( "FbPath", "aton.fdb" );
                                this.sRunString = string.Format( sRunStringPattern, sUser, sPass, sTemp, sPath, "{0}", "{1}" );
                                // Doubled braces survive this Format as literal {0} and {1},
                                // giving for example -U SYSDBA -P pw -B {0} "aton.fdb" "{1}.nbk".
                                sIncRunString = string.Format( "-U {0} -P {1} -B {{0}} \"{2}\" \"{{1}}.nbk\"", sUser, sPass, sPath );
                                // Filled with the database path by UnlockLocalDatabase to end
                                // nbackup's locked state.
                                sIncBackupUnlockString = string.Format( "-U {0} -P {1} -N \"{{0}}\"", sUser, sPass );
                                sPathInCaseOfLockedDb = sPath;
                                // UnlockLocalDatabase takes the existence of this file as a sign
                                // that the database is still locked.
                                sDeltaFilePos = sPath + ".delta";
                            }
                            else
                                this.sRunString = string.Format(
                                    sRunStringPattern,
                                    (string)reg.GetValue( "FbUser", "SYSDBA" ),
                                    Security.DecryptStr( (string)reg.GetValue( "FbPass", "" ), "ENCRYPTION_KEY_PLACEHOLDER" ),
                                    sTemp,
                                    (string)reg.GetValue( "FbPath", "aton.fdb" ),
                                    "{0}",
                                    "{1}" );

                            //check for backuptimes
                            sTemp = (string)reg.GetValue( "BackupTimes", "n/a" );
                            // A job without a schedule fails the load, and the constructor then
                            // starts no thread.
                            if ( sTemp.Equals( "n/a" ) )
                                return false;

                            int i = 0;
                            int iLen = sTemp.Length;
                            // At least one whole 11-character record is required.
                            if ( iLen < 11 )
                                return false;
                            // BackupTimes is a run of fixed 11-character records: 8 characters of
                            // time, 1 level digit, 1 FTP flag, 1 mirror flag. For example
                            // "08:15:00211" is 08:15, level 1, FTP on, mirror on. Trailing
                            // characters that do not fill a whole record make Substring throw on
                            // the last pass, and the load fails.
                            BackUpTimeSpans = new BackUpInfo[ iLen / 11 ];
                            int j = 0;
                            while ( i < iLen )
                            {
                                //11 byte per time:
                                BackUpTimeSpans[ j ].TS = TimeSpan.Parse( sTemp.Substring( i, 8 ) ); //08:15:00
                                // The digit is shifted down by one: '0' gives -1 for a gbak full
                                // backup, and '1' to '5' give nbackup levels 0 to 4.
                                BackUpTimeSpans[ j ].Lvl = int.Parse( sTemp.Substring( i + 8, 1 ) ) - 1; //2->lvl:1
                                BackUpTimeSpans[ j ].FTP = ( sTemp[ i + 9 ] ).Equals( '1' ) ? true : false;//1
                                // Entries are expected in ascending time order. This leaves the
                                // index on the last entry already past. For example, with 08:00,
                                // 12:00 and 18:00 at 13:00, it lands on 1, and MainProc then skips
                                // ahead. If no entry is past, the index keeps its prior value, 0
                                // on the first load.
                                if ( BackUpTimeSpans[ j ].TS < DateTime.Now.TimeOfDay )
                                    iNextBackUpID = j;
                                BackUpTimeSpans[ j++ ].FS = ( sTemp[ i + 10 ] ).Equals( '1' ) ? true : false;//0->no
                                i += 11;
                            }
                            // When the last entry is already past, the next run is entry 0, the
                            // first one tomorrow.
                            if ( iNextBackUpID == BackUpTimeSpans.GetUpperBound( 0 ) )
                                iNextBackUpID = 0;
                            //done checking for backuptimes
                        #endregion

                        #region backupdir, delta and aCaro

                        sAlias = (string)reg.GetValue( "Alias", "backup" );

                        // Built from the static default directory plus the alias. The trailing
                        // separator matters, because file names are later appended directly.
                        sBackupDir = sDefaultGbakDir + @"\" + sAlias + @"\";
                        if ( !Directory.Exists( sBackupDir ) )
                            Directory.CreateDirectory( sBackupDir );

                        sNBackupDir = sDefaultNbackupDir + @"\" + sAlias + @"\";
                        if ( !Directory.Exists( sNBackupDir ) )
                            Directory.CreateDirectory( sNBackupDir );
                        // One subdirectory per nbackup level, lvl0 to lvl4, matching the paths
                        // CreateIncBackUP writes to.
                        for ( int iLvl = 0; iLvl < 5; iLvl++ )
                            if ( !Directory.Exists( sNBackupDir + "lvl" + iLvl + @"\" ) )
                                Directory.CreateDirectory( sNBackupDir + "lvl" + iLvl + @"\" );

                        #endregion

                        // Limits in bytes: slots 0 to 4 cap the lvl0 to lvl4 directories and slot
                        // 5 caps the gbak directory. For example, the slot 0 default is
                        // 1024*1024*1000 = 1048576000. Convert.ToInt64 accepts either DWORD or
                        // QWORD values.
                        lock ( iAvailableSize )
                        {
                            iAvailableSize[ 0 ] = Convert.ToInt64( reg.GetValue( "N_AvailableSpace0", 1024 * 1024 * 1000 ), System.Threading.Thread.CurrentThread.CurrentCulture );
                            iAvailableSize[ 1 ] = Convert.ToInt64( reg.GetValue( "N_AvailableSpace1", 1024 * 1024 * 100 ), System.Threading.Thread.CurrentThread.CurrentCulture );
                            iAvailableSize[ 2 ] = Convert.ToInt64( reg.GetValue( "N_AvailableSpace2", 1024 * 1024 * 100 ), System.Threading.Thread.CurrentThread.CurrentCulture );
                            iAvailableSize[ 3 ] = Convert.ToInt64( reg.GetValue( "N_AvailableSpace3", 1024 * 1024 * 10 ), System.Threading.Thread.CurrentThread.CurrentCulture );
                            iAvailableSize[ 4 ] = Convert.ToInt64( reg.GetValue( "N_AvailableSpace4", 1024 * 1024 * 10 ), System.Threading.Thread.CurrentThread.CurrentCulture );
                            iAvailableSize[ 5 ] = Convert.ToInt64( reg.GetValue( "AvailableSpace", 1024 * 1024 * 100 ), System.Threading.Thread.CurrentThread.CurrentCulture );
                        }
                        Interlocked.Exchange( ref sExpectedIncType, (string)reg.GetValue( "ExpectedIncreaseType", "%" ) );
                        Interlocked.Exchange( ref iExpectedInc, (int)reg.GetValue( "ExpectedIncrease", 2 ) );
                        // GetFullPath keeps the trailing separator, so later concatenations such
                        // as sBackupDir + Fname still point inside the directory.
                        sBackupDir = Path.GetFullPath( sBackupDir );//To correct it all
                        sNBackupDir = Path.GetFullPath( sNBackupDir );//To correct it all
                    }
                    catch ( Exception ex )
                    {
                        // Any read, parse or directory failure is logged and reported, and the
                        // load fails. Fields assigned before the throw keep their new values.
                        UnhandledExceptionHandler( ex );
                        return false;
                    }
                    finally
                    {
                        // Stamped on every exit, including the early false returns, so
                        // LastConfigured shows the last attempt, not the last success.
                        dtLastConfig = DateTime.Now;
                        if ( reg != null )
                            reg.Close();
                        if ( bSettingsLocked )
                            semInstanceSettingChanges.Release();
                    }
                    return true;
                }
            #endregion
            #region work
                /// <summary>
                /// Clears the flag the loop checks and aborts the thread whether it is sleeping or
                /// running a backup. An aborted backup skips EndBackup, so its InProgress marker
                /// remains and the backup is redone on the next start.
                /// </summary>
                public void Stop()
                {
                    try
                    {
                        bRunning = false;
                        // The thread is aborted whether it runs or sleeps until its next backup.
                        if ( ( thrdMain != null ) && thrdMain.IsAlive )
                            thrdMain.Abort();
                    }
                    catch { }
                }
            #endregion

        #endregion

        #region Work Vars

                /// <summary>
                /// Worker thread created by the constructor; null when config loading failed.
                /// </summary>
                private System.Threading.Thread thrdMain;
                private DateTime dtTimeStarted;
                private DateTime dtLastConfig;
                private DateTime dtLastStatusChange;
                private static DateTime dtLastStaticConfig;
                private bool bRunning = false;
                private bool bLocalDatabase;
                /// <summary>
                /// Index into BackUpTimeSpans of the entry MainProc handles next. BeginBackup also
                /// stores it in the registry as the InProgress marker.
                /// </summary>
                private int iNextBackUpID = 0;
                private int iExpectedInc = 2;
                private static UdpClient udpcSysLog = null;
                /// <summary>
                /// Six byte limits filled by LoadInstanceConfig; see the indexing there.
                /// </summary>
                private long[] iAvailableSize = new long[6];
                private string sBackupDir = "";
                private string sExpectedIncType = "%";
                /// <summary>
                /// Database path given to nbackup -N when the delta file shows the database is
                /// locked.
                /// </summary>
                private string sPathInCaseOfLockedDb = "";
                private string sDeltaFilePos = "";
                private string sRunString = "";
                private string sIncRunString = "";
                /// <summary>
                /// Placeholder shown until MainProc sets its first status.
                /// </summary>
                private string sCurrentStatus = "Wrong";
                private string sNBackupDir = "";
                private string sRegistryKeyName = "";
                private string sAlias = "";
                private string sIncBackupUnlockString = "";
                private string sAbsolutePathToDatabase = "";
                /// <summary>
                /// Schedule in ascending time-of-day order; null until a load succeeds.
                /// </summary>
                BackUpInfo[] BackUpTimeSpans;
                /// <summary>
                /// Per-instance mutex around status updates and the status event.
                /// </summary>
                private Semaphore semStatusChanges;
                private Semaphore semInstanceSettingChanges;
                #region helpers
                    /// <summary>
                    /// Body of the worker thread. Leftover backups are redone before the schedule
                    /// loop starts, so they never overlap a scheduled run.
                    /// </summary>
                    private void MainProc()
                    {
                        SetStatus( "Recreating unfinished backups (if any)" );
                        CheckForUnfinishedBackups();
                        SetStatus( "EnteringBackUpLoop" );
                        try
                        {
                            SetStatus( "Idle" );
                            TimeSpan ts;
                            // Entry count read once, before the loop.
                            int iBackupCount = BackUpTimeSpans.GetLength( 0 );
                            while ( bRunning )
                            {
                                ts = System.DateTime.Now.TimeOfDay;
                                // Sleeps half the remaining time plus one second, so it wakes
                                // repeatedly and closes in. For example, 600 s ahead gives a 301 s
                                // sleep, then 150.5 s, and so on. The extra second carries the
                                // clock past the entry time instead of stalling just short of it.
                                if ( BackUpTimeSpans[ iNextBackUpID ].TS > ts )
                                {
                                    GC.Collect();
                                    Thread.Sleep(
                                        (int)( ( ( BackUpTimeSpans[ iNextBackUpID ].TS.TotalMilliseconds ) -
                                            ( ts.TotalMilliseconds ) ) / 2 ) + 1000 );
                                }
                                else
                                {
                                    // Due when now is less than 10 seconds past the entry time.
                                    // For example, an 08:15:00 entry checked at 08:15:07 gives -7,
                                    // which runs it.
                                    if ( ( BackUpTimeSpans[ iNextBackUpID ].TS.TotalSeconds - ts.TotalSeconds ) > -10 )
                                    {
                                        // Level -1 runs a full gbak backup with its FTP and mirror
                                        // flags; the final true allows one redo if the output
                                        // shrank.
                                        if ( BackUpTimeSpans[ iNextBackUpID ].Lvl == -1 )
                                            CreateBackUp(
                                                BackUpTimeSpans[ iNextBackUpID ].FTP,
                                                BackUpTimeSpans[ iNextBackUpID ].FS,
                                                true );
                                        else
                                        {
                                            // Incremental entries of a remote database are
                                            // skipped, but the index still advances below.
                                            if ( bLocalDatabase )
                                                CreateIncBackUP(
                                                    BackUpTimeSpans[ iNextBackUpID ].Lvl,
                                                    BackUpTimeSpans[ iNextBackUpID ].FTP,
                                                    BackUpTimeSpans[ iNextBackUpID ].FS,
                                                    true );
                                        }
                                        if ( ( iNextBackUpID + 1 ) >= iBackupCount )
                                        {
                                            iNextBackUpID = 0;
                                            // The day's last entry has run. Its 10 seconds pass
                                            // before entry 0, now tomorrow's, is looked at, so
                                            // that no entry runs twice in its window.
                                            Thread.Sleep( 10000 );
                                        }
                                        else
                                            iNextBackUpID++;
                                    }
                                    else
                                    {
                                        // More than 10 s late. If now is past the day's last
                                        // entry, the thread sleeps half of entry 0's time since
                                        // midnight; for example, entry 0 at 06:00 gives a 3-hour
                                        // sleep. Otherwise the missed entry is passed over without
                                        // running.
                                        if ( ts > BackUpTimeSpans[ iBackupCount - 1 ].TS )
                                            Thread.Sleep( (int)
                                                ( BackUpTimeSpans[ 0 ].TS.TotalMilliseconds / 2 ) );
                                        else
                                            if ( ( iNextBackUpID + 1 ) >= iBackupCount )
                                                iNextBackUpID = 0;
                                            else
                                                iNextBackUpID++;
                                    }
                                    // Status goes back to Idle after every pass that reached a due
                                    // or missed entry.
                                    SetStatus( "Idle" );
                                }
                            }
                        }
                        catch ( ThreadAbortException tae )
                        { }
                        catch ( Exception ex )
                        {
                            // Any other exception is reported, and the thread ends without
                            // resuming the loop.
                            UnhandledExceptionHandler( ex );
                        }
                    }
                    /// <summary>
                    /// Writes the schedule index under "InProgress" plus the level, for example
                    /// InProgress-1 for full backups or InProgress2 for level 2.
                    /// CheckForUnfinishedBackups reads it at the next start.
                    /// </summary>
                    private void BeginBackup( int lvl )
                    {
                        using ( RegistryKey reg = Registry.LocalMachine.OpenSubKey( sRegistryKeyName, true ) )
                        {
                            if ( reg == null )
                                return;
                            // Flushed so the marker reaches the registry before the long backup
                            // starts.
                            reg.SetValue( "InProgress" + lvl, iNextBackUpID, RegistryValueKind.DWord );
                            reg.Flush();
                        }
                    }
                    /// <summary>
                    /// Writes -1 to clear the marker. It is only reached after a backup finishes
                    /// without throwing.
                    /// </summary>
                    private void EndBackup( int lvl )
                    {
                        using ( RegistryKey reg = Registry.LocalMachine.OpenSubKey( sRegistryKeyName, true ) )
                        {
                            if ( reg == null )
                                return;
                            reg.SetValue( "InProgress" + lvl, -1, RegistryValueKind.DWord );
                            reg.Flush();
                        }
                    }
                    /// <summary>
                    /// Treats any marker value of 0 or more as pending; a missing value counts as
                    /// not pending.
                    /// </summary>
                    private bool IsInProgress( int lvl )
                    {
                        using ( RegistryKey reg = Registry.LocalMachine.OpenSubKey( sRegistryKeyName, false ) )
                        {
                            if ( reg == null )
                                return false;
                            return (int)reg.GetValue( "InProgress" + lvl, -1 ) >= 0;
                        }
                    }
                    /// <summary>
                    /// Redoes backups whose InProgress marker survived, full first, then levels 0
                    /// to 4 in order. Each redo passes true, so it may retry once more.
                    /// </summary>
                    private void CheckForUnfinishedBackups()
                    {
                        int bId = -1;
                        using ( RegistryKey reg = Registry.LocalMachine.OpenSubKey( sRegistryKeyName, false ) )
                        {
                            if ( reg == null )
                                return;
                            // "InProgress" plus -1 forms this name, so it is the full-backup
                            // marker. It is used only if the entry at that index is still a full
                            // backup.
                            bId = (int)reg.GetValue( "InProgress-1", -1 );
                            if ( ( bId >= 0 ) && ( bId < BackUpInfoArray.Length ) && ( BackUpInfoArray[ bId ].Lvl == -1 ) )
                                CreateBackUp( BackUpInfoArray[ bId ].FTP, BackUpInfoArray[ bId ].FS, true );
                            for ( int i = 0; i < 5; i++ )
                            {
                                bId = (int)reg.GetValue( "InProgress" + i, -1 );
                                // The stored id indexes the current schedule array. An id beyond
                                // the array length after a shorter schedule is loaded is skipped.
                                if ( ( bId >= 0 ) && ( bId < BackUpInfoArray.Length ) && ( BackUpInfoArray[ bId ].Lvl == i ) )
                                    CreateIncBackUP( BackUpInfoArray[ bId ].Lvl, BackUpInfoArray[ bId ].FTP, BackUpInfoArray[ bId ].FS, true );
                            }
                        }
                    }
                    /// <summary>
                    /// Stores the new size under "FileSize" plus the level and reports whether it
                    /// is not smaller than the stored one. A missing value reads as Int64.MinValue,
                    /// so the first run passes, and so does a missing key.
                    /// </summary>
                    private bool IsCorrectSize( int lvl, long NewFileSize )
                    {
                        long OldFileSize;
                        using( RegistryKey reg = Registry.LocalMachine.OpenSubKey( sRegistryKeyName, true ) )
                        {
                            if ( reg == null )
                                return true;
                            OldFileSize = (long)reg.GetValue( "FileSize" + lvl, Int64.MinValue );
                            reg.SetValue( "FileSize" + lvl, NewFileSize, RegistryValueKind.QWord );
                            // A new backup at one level resets the stored sizes of all deeper
                            // levels to 0; for example, level 1 clears 2, 3 and 4. Their next
                            // backups therefore pass the check. Full backups reset nothing.
                            if ( lvl > -1 )
                                for ( int i = lvl + 1; i < 5; i++ ) // 2,3,4
                                    reg.SetValue( "FileSize" + i, 0, RegistryValueKind.QWord );
                            reg.Flush();
                        }
                        // For example, old 500 MB and new 480 MB gives false, and the caller runs
                        // one more backup.
                        return OldFileSize <= NewFileSize;
                    }
                    /// <summary>
                    /// Full backup: gbak writes a temp .fbk, which is compressed into the backup
                    /// directory, then uploaded or mirrored. The result is size-checked, recorded
                    /// and reported. The marker is set first, so a crash anywhere after this leaves
                    /// the job marked for redo.
                    /// </summary>
                    private void CreateBackUp( bool FTP, bool FS,bool TryToRedo)
                    {
                        BeginBackup( -1 );
                        // Reserves the next unused id, for example "backup-42", and saves it in
                        // the registry before the file exists.
                        string Fname = GetNextAutoBackupName( -1 );
                        try
                        {
                            // The .file extension is only a base; ChangeExtension below replaces
                            // it with .lzma or .zip.
                            string sBackUp = sBackupDir + Fname + ".file";
                            SetStatus( "Creating " + sBackUp );
                            // A stale temp file or log with the same name is removed first, so it
                            // cannot be taken for the new output.
                            FileInfo fi = new FileInfo( TempDir + Fname + ".fbk" );
                            if ( fi.Exists )
                                fi.Delete();
                            if ( File.Exists( Path.ChangeExtension( fi.FullName, ".log" ) ) )
                                File.Delete( Path.ChangeExtension( fi.FullName, ".log" ) );
                            // Trims the gbak directory toward the slot 5 limit before the new file
                            // is added.
                            FileTools.LimitDirSize( sBackupDir, iAvailableSize[ 5 ], iExpectedInc, sExpectedIncType );

                            // Fills {0} with the temp .fbk and {1} with the matching .log, then
                            // starts the tool with no window.
                            using ( Process p = Process.Start( new ProcessStartInfo( GbakPos, string.Format( System.Threading.Thread.CurrentThread.CurrentCulture, sRunString, fi.FullName, Path.ChangeExtension( fi.FullName, ".log" ) ) ) { CreateNoWindow = true, ErrorDialog = false, WindowStyle = ProcessWindowStyle.Hidden } ) )
                            {
                                // The exit code is not read. The steps below go by whether the
                                // .fbk exists and by its length.
                                p.WaitForExit();
                                fi.Refresh();
                                SendSyslogLine( "Gbak phase of " + sBackUp + " is complete", 3 );
                                // The zip branch also runs when the .fbk is missing or LZMA is
                                // off.
                                if ( bUseLZMA && fi.Exists && ( fi.Length > LZMA_Above ) )
                                {
                                    sBackUp = Path.ChangeExtension( sBackUp, ".lzma" );
                                    SetStatus( "Compressing (lzma) " + sBackUp );
                                    // Array.Clone gives the compressor its own shallow copy of the
                                    // settings array.
                                    FileCompression.CompressFile( fi.FullName, sBackUp, (object[])LZMA_Properties.Clone(), null );
                                }
                                else
                                {
                                    sBackUp = Path.ChangeExtension( sBackUp, ".zip" );
                                    SetStatus( "Compressing (zip) " + sBackUp );
                                    ZipHelper zip = new ZipHelper();
                                    zip.AddFilesToZip( sBackUp, fi.DirectoryName, fi.Name, false, "", iZipCompressionLvl );
                                }
                                // The gbak log is moved next to the backups, with the extension
                                // replaced: backup-42.fbk gives backup-42.log.
                                if ( File.Exists( Path.ChangeExtension( fi.FullName, ".log" ) ) )
                                    File.Move( Path.ChangeExtension( fi.FullName, ".log" ), sBackupDir + "\\" + fi.Name.Replace( fi.Extension, ".log" ) );
                                SetStatus( "Preparing FTP Upload" );
                                // UploadFile only starts a thread, so the transfer overlaps the
                                // mirror copy and everything after it.
                                if ( FTP )
                                    UploadFile( sBackUp );
                                SetStatus( "Preparing FileSystem mirror" );
                                if ( FS )
                                    CopyFile( sBackUp );
                                // Duration from process start to now, so compression and the
                                // mirror copy are included.
                                TimeSpan ts = DateTime.Now - p.StartTime;
                                SetStatus( "Creating BackupInfo for " + sBackUp);
                                // A shrinking output triggers exactly one second full run with a
                                // new name; it passes false, so it is not checked again. The
                                // nested run sets and clears the same InProgress-1 marker, and the
                                // outer run then reports its own file.
                                if ( TryToRedo && !IsCorrectSize( -1, fi.Length ) )
                                {
                                    CreateBackUp( FTP, FS, false );
                                }
                                OnBackupDone( sBackUp, p.StartTime, ts );
                            }
                            SetStatus( "BackupInfo Created" );
                            // Skipped by any exception or abort, which leaves the marker for
                            // CheckForUnfinishedBackups.
                            EndBackup( -1 );
                        }
                        catch ( ThreadAbortException tae )
                        {
                        }
                        catch( Exception ex )
                        {
                            // Mailed first, then logged and raised as an event; the exception does
                            // not reach MainProc.
                            SendErrorMail( "gbak : " + ex.ToString() );
                            UnhandledExceptionHandler( ex );
                        }
                        finally
                        {
                            // Runs even after an abort, so the temp directory does not keep raw
                            // dumps.
                            if ( File.Exists( TempDir + Fname + ".fbk" ) )
                                File.Delete( TempDir + Fname + ".fbk" );
                            if ( File.Exists( TempDir + Fname + ".log" ) )
                                File.Delete( TempDir + Fname + ".log" );
                        }
                    }
                    /// <summary>
                    /// Incremental backup at level 0 to 4, in the same order as CreateBackUp, with
                    /// an unlock step before and after. Files go to the lvlN subdirectory, and that
                    /// level's slot limits its size.
                    /// </summary>
                    private void CreateIncBackUP( int Lvl, bool FTP, bool FS, bool TryToRedo )
                    {
                        BeginBackup( Lvl );
                        // Unlocks before starting, so a delta left by an earlier interrupted run
                        // does not block this one.
                        UnlockLocalDatabase();
                        string Fname = GetNextAutoBackupName( Lvl );
                        try
                        {
                            string sBackUp = sNBackupDir + "lvl" + Lvl.ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) + @"\" + Fname + ".file";
                            string sBuffer = "";
                            SetStatus( "Creating " + sBackUp );
                            if ( File.Exists( TempDir + Fname + ".nbk" ) )
                                File.Delete( TempDir + Fname + ".nbk" );
                            FileTools.LimitDirSize( sNBackupDir + "lvl" + Lvl.ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) + @"\", iAvailableSize[ Lvl ], iExpectedInc, sExpectedIncType );

                            // UseShellExecute must be false for standard output to be redirected.
                            using ( Process p = Process.Start( new ProcessStartInfo( sNBackupPos, string.Format( System.Threading.Thread.CurrentThread.CurrentCulture, sIncRunString, Lvl.ToString( System.Threading.Thread.CurrentThread.CurrentCulture ), TempDir + Fname ) ) { UseShellExecute = false, CreateNoWindow = true, ErrorDialog = false, WindowStyle = ProcessWindowStyle.Hidden, RedirectStandardOutput = true } ) )
                            {
                                // ReadToEnd returns only when the tool closes its output, which
                                // also serves as the wait for it to finish.
                                sBuffer = p.StandardOutput.ReadToEnd();
                                SendSyslogLine( "Nbackup phase of " + sBackUp + " is complete", 3 );

                                // Output longer than 5 characters goes to the log file.
                                if ( sBuffer.Length > 5 )
                                    FileTools.WriteLineToFile( "Output of nbackup.exe : " + sBuffer, LogPos, false );
                                FileInfo fi = new FileInfo( TempDir + "\\" + Fname + ".nbk" );
                                if ( bUseLZMA && fi.Exists && ( fi.Length > LZMA_Above ) )
                                {
                                    sBackUp = Path.ChangeExtension( sBackUp, ".lzma" );
                                    SetStatus( "Compressing (lzma) " + sBackUp );
                                    FileCompression.CompressFile( fi.FullName, sBackUp, (object[])LZMA_Properties.Clone(), null );
                                }
                                else
                                {
                                    sBackUp = Path.ChangeExtension( sBackUp, ".zip" );
                                    SetStatus( "Compressing (zip) " + sBackUp );
                                    ZipHelper zip = new ZipHelper();
                                    zip.AddFilesToZip( sBackUp, fi.DirectoryName, fi.Name, false, "", iZipCompressionLvl );
                                }
                                SetStatus( "Preparing FTP Upload" );
                                if ( FTP )
                                    UploadFile( sBackUp );
                                SetStatus( "Preparing FileSystem mirror" );
                                if ( FS )
                                    CopyFile( sBackUp );
                                TimeSpan ts = DateTime.Now - p.StartTime;
                                // Unlike CreateBackUp, the size check here comes before the status
                                // text, but still after upload and mirror.
                                if ( TryToRedo && !IsCorrectSize( Lvl, fi.Length ) )
                                {
                                    CreateIncBackUP( Lvl, FTP, FS, false );
                                }
                                SetStatus( "Creating BackupInfo for " + sBackUp);
                                OnBackupDone( sBackUp, p.StartTime, ts );
                            }
                            SetStatus( "BackupInfoCreated" );
                            EndBackup( Lvl );
                        }
                        catch ( ThreadAbortException tae )
                        { }
                        catch ( Exception ex )
                        {
                            SendErrorMail( "nbackup : " + ex.ToString() );
                            UnhandledExceptionHandler( ex );
                        }
                        finally
                        {
                            // Unlocks again even after failure or abort, so the database is not
                            // left in backup state.
                            UnlockLocalDatabase();
                            if ( File.Exists( TempDir + Fname + ".nbk" ) )
                                File.Delete( TempDir + Fname + ".nbk" );
                        }
                    }
                    /// <summary>
                    /// Serialized by semStatusChanges. The event is raised while the semaphore is
                    /// held, and exceptions from handlers are swallowed, so a failing subscriber
                    /// cannot break a backup.
                    /// </summary>
                    private void SetStatus(string Status)
                    {
                        semStatusChanges.WaitOne();
                        try
                        {
                            sCurrentStatus = Status;
                            dtLastStatusChange = DateTime.Now;
                            if ( InsanityWorkerStatusChangedEvent != null )
                                InsanityWorkerStatusChangedEvent( this );
                        }
                        catch { }
                        finally
                        {
                            semStatusChanges.Release();
                        }
                    }
                    /// <summary>
                    /// While the delta file exists, this runs nbackup -N on the database, logs each
                    /// try and waits 5 s, then checks again. It keeps retrying for as long as the
                    /// file remains.
                    /// </summary>
                    private void UnlockLocalDatabase()
                    {
                        try
                        {
                            if ( !File.Exists( sDeltaFilePos ) )
                                return;
                            ProcessStartInfo proStart = new ProcessStartInfo( sNBackupPos, string.Format( System.Threading.Thread.CurrentThread.CurrentCulture, sIncBackupUnlockString, sPathInCaseOfLockedDb ) );
                            proStart.UseShellExecute = false;
                            proStart.CreateNoWindow = true;
                            proStart.ErrorDialog = false;
                            proStart.WindowStyle = ProcessWindowStyle.Hidden;
                            proStart.RedirectStandardOutput = false;
                            while ( File.Exists( sDeltaFilePos ) )
                            {
                                FileTools.WriteLineToFile( sPathInCaseOfLockedDb + " is locked! Trying to unlock ...", LogPos, false );
                                using ( Process p = Process.Start( proStart ) )
                                {
                                    p.WaitForExit();
                                    Thread.Sleep( 5000 );
                                }
                            }
                        }
                        catch ( Exception ex )
                        {
                            UnhandledExceptionHandler( ex );
                        }
                    }
                #endregion
                #region checks
                    /// <summary>
                    /// Checks both drives against the configured limits, counting the current
                    /// directory sizes as usable, since LimitDirSize can prune them. For example,
                    /// 80 MB free plus 30 MB of backups passes a 100 MB limit.
                    /// </summary>
                    public bool CheckForAvailableSpace()
                    {
                        try
                        {
                            long inc = FileTools.GetDirSize( sBackupDir );
                            long incrm = FileTools.GetDirSize( sNBackupDir );
                            DriveInfo d = new DriveInfo( Path.GetPathRoot( sBackupDir ) );
                            if ( ( d.AvailableFreeSpace + inc ) < iAvailableSize[ 5 ] )
                                return false;
                            // The incremental drive must cover the sum of all five level limits:
                            // 1000+100+100+10+10 = 1220 MiB with the defaults.
                            d = new DriveInfo( Path.GetPathRoot( sNBackupDir ) );
                            for ( int i = 0; i < 5; i++ )// 0,1,2,3,4
                                if ( ( d.AvailableFreeSpace + incrm ) < (
                                    iAvailableSize[ 0 ] +
                                    iAvailableSize[ 1 ] +
                                    iAvailableSize[ 2 ] +
                                    iAvailableSize[ 3 ] +
                                    iAvailableSize[ 4 ] ) )
                                    return false;
                            SendSyslogLine( "Available space is sufficient", 3 );
                        }
                        catch ( Exception ex )
                        {
                            UnhandledExceptionHandler( ex );
                            return false;
                        }
                        return true;
                    }
                #endregion
                #region Exception, Syslog, upload
                    /// <summary>
                    /// Raises the exception event, then appends the exception text to the log file.
                    /// </summary>
                    private void UnhandledExceptionHandler( Exception ex )
                    {
                        if ( InsanityWorkerUnhandledExceptionEvent != null )
                            InsanityWorkerUnhandledExceptionEvent( this, ex );
                        FileTools.WriteLineToFile( ex.ToString(), LogPos, false );
                    }
                    /// <summary>
                    /// Starts one new foreground thread per file and returns at once. That thread
                    /// keeps the process alive until the upload ends. The catches only cover
                    /// failures to create or start the thread.
                    /// </summary>
                    private void UploadFile( string LocalFile )
                    {
                        try
                        {
                            Thread thr =
                            new Thread( _UploadFile );
                            FileInfo fi = new FileInfo( LocalFile );
                            thr.Start( fi );
                        }
                        catch ( ThreadAbortException tae )
                        { }
                        catch (Exception ex )
                        {
                            UnhandledExceptionHandler( ex );
                        }
                        return;
                    }
                    /// <summary>
                    /// Runs on the upload thread under the static semaphore. It picks the remote
                    /// name, tries the upload one time more than the retry count, and on total
                    /// failure records the file for later.
                    /// </summary>
                    private void _UploadFile( object Prm )
                    {
                        semFTP_Uploads.WaitOne();
                        FileInfo fi = (FileInfo)Prm;
                        string sUploadName = fi.Name;
                        bool bUploaded = false;
                        try
                        {
                            // With static names, each new full backup replaces "<alias>-GBK.zip"
                            // or .lzma on the server. Incremental ones take the 4 characters after
                            // the nbackup directory, the lvlN folder name, giving for example
                            // "backup-lvl2.zip".
                            if ( bStaticFtpNames )
                            {
                                if ( fi.FullName.ToUpper().StartsWith( sBackupDir.ToUpper() ) )
                                    sUploadName = sAlias + "-GBK" + fi.Extension;
                                else if ( fi.FullName.ToUpper().StartsWith( sNBackupDir.ToUpper() ) )
                                    sUploadName = sAlias + "-" + fi.FullName.Substring( sNBackupDir.Length, 4 ) + fi.Extension;
                            }
                            using ( WebClient wc = new WebClient() )
                            {
                                // Attempts follow each other with no delay, and the error of each
                                // failed attempt is discarded.
                                for ( int i = 0; i <= iFTP_Retry; i++ )
                                {
                                    try
                                    {
                                        wc.UploadFile( sFTP_URL + sUploadName, fi.FullName );
                                        FileTools.WriteLineToFile( "Uploaded " + fi.FullName, LogPos, false );
                                        SendSyslogLine( "Uploaded " + fi.FullName, 1 );
                                        bUploaded = true;
                                        // Returning from inside try still runs finally, which
                                        // raises the success event and releases the semaphore.
                                        return;
                                    }
                                    catch { }
                                }
                                // Reached only when every attempt threw.
                                OnFtpUploadFailed( fi.FullName );
                            }
                        }
                        catch { }
                        finally
                        {
                            // This event fires in finally, and only after a successful upload.
                            if ( bUploaded && InsanityWorkerUploadedViaFtpEvent != null )
                                InsanityWorkerUploadedViaFtpEvent( this, fi.FullName, DateTime.Now );
                            semFTP_Uploads.Release();
                        }
                    }
                    /// <summary>
                    /// Raises the upload event and logs the name.
                    /// </summary>
                    protected void OnFileUploaded( string FileName )
                    {
                        if ( InsanityWorkerUploadedViaFtpEvent != null )
                            InsanityWorkerUploadedViaFtpEvent( this, FileName, DateTime.Now );
                        FileTools.WriteLineToFile( "Uploaded " + FileName, sLogPos, false );
                    }
                    /// <summary>
                    /// Records a failed upload under the FailedUploads key. One value, named by a
                    /// microsecond timestamp, holds the local path. A second value with " name"
                    /// appended holds the remote name, worked out as in _UploadFile.
                    /// </summary>
                    protected void OnFtpUploadFailed( string FileName )
                    {
                        string Filename = Path.GetFileName( FileName );
                        // Timestamp such as "14:03:22:123456 05.06.2024", used to keep value names
                        // distinct.
                        string sKeyName = System.DateTime.Now.ToString( "HH:mm:ss:ffffff dd.MM.yyyy", System.Threading.Thread.CurrentThread.CurrentCulture );
                        if ( bStaticFtpNames )
                        {
                            if ( FileName.ToUpper().StartsWith( sBackupDir.ToUpper() ) )
                                Filename = sAlias + "-GBK" + Path.GetExtension( FileName );
                            else if ( FileName.ToUpper().StartsWith( sNBackupDir.ToUpper() ) )
                                Filename = sAlias + "-" + FileName.Substring( sNBackupDir.Length, 4 ) + Path.GetExtension( FileName );
                        }
                        if ( InsanityWorkerFailedUploadViaFtpEvent != null )
                            InsanityWorkerFailedUploadViaFtpEvent( this, FileName );
                        // Registry key names are case-insensitive, so the lowercase path checked
                        // here and the mixed-case path opened below are the same key.
                        if ( Registry.LocalMachine.OpenSubKey( @"software\callaren\insanity\FailedUploads", false ) == null )
                            Registry.LocalMachine.CreateSubKey( @"software\callaren\insanity\FailedUploads" );
                        RegistryKey reg = Registry.LocalMachine.OpenSubKey( @"software\callaren\Insanity\FailedUploads", true );
                        reg.SetValue( sKeyName, FileName, RegistryValueKind.String );
                        reg.SetValue( sKeyName + " name", Filename, RegistryValueKind.String );
                        reg.Flush();
                        reg.Close();
                    }
                    /// <summary>
                    /// Static, and sends only when the configured verbosity reaches the line's
                    /// level. The line goes out as plain ASCII bytes in a single datagram, and send
                    /// errors are ignored.
                    /// </summary>
                    private static void SendSyslogLine( string Line, int VerbosLvl )
                    {
                        if ( iVerbosityLvl < VerbosLvl || udpcSysLog == null )
                            return;
                        try
                        {
                            byte[] arrSend = Encoding.ASCII.GetBytes( Line );
                            udpcSysLog.Send( arrSend, arrSend.GetLength( 0 ) );
                        }
                        catch { }

                    }
                    /// <summary>
                    /// Mails the text to the configured address unless the text is empty or mail is
                    /// disabled with "n/a". Send errors are ignored.
                    /// </summary>
                    private static void SendErrorMail( string Line )
                    {
                        if ( string.IsNullOrEmpty( Line ) || string.IsNullOrEmpty(sMailForErrorLogging) || sMailForErrorLogging.Equals("n/a") )
                            return;
                        // One mail at a time: the client refuses a send while another is under way.
                        try
                        {
                            lock ( smtpcErrLog )
                                smtpcErrLog.Send( "insanity@mail.example", sMailForErrorLogging, "Unhandled exception", Line );
                        }
                        catch { }
                    }
                #endregion
                #region aCaro
                    /// <summary>
                    /// Reserves a unique base name and saves the advanced counter in the job key.
                    /// If anything throws, the exception is reported and the fixed name "dae" is
                    /// returned.
                    /// </summary>
                    private string GetNextAutoBackupName( int Lvl )
                    {
                        string sFileName = "";
                        long CurrentID = 0;
                        RegistryKey reg;
                        try
                        {
                            reg = Registry.LocalMachine.OpenSubKey( sRegistryKeyName, true );
                            long[] LastID;
                            if ( Lvl == -1 )
                            {
                                // Starts from the stored full-backup counter and moves up past any
                                // id whose .zip or .lzma already exists. For example, stored 41
                                // with backup-42.zip present gives "backup-43".
                                CurrentID = (long)reg.GetValue( "LastGbakID", 0L );
                                while ( true )
                                {
                                    CurrentID++;
                                    if ( File.Exists( BackupDir + sAlias + "-" + CurrentID.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) + ".zip" ) )
                                        continue;
                                    if ( File.Exists( sBackupDir + sAlias + "-" + CurrentID.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) + ".lzma" ))
                                        continue;
                                    break;
                                }
                                // Saved as a QWORD, so the cast to long on the next call succeeds.
                                reg.SetValue( "LastGbakID", CurrentID, RegistryValueKind.QWord );
                                reg.Flush();
                                reg.Close();
                                return sAlias + "-" + CurrentID.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                            else
                            {
                                // All five level counters are read, because the name also carries
                                // the current counters of every lower level.
                                LastID = new long[ 5 ];
                                LastID[ 0 ] = (long)reg.GetValue( "NBackUpLvl0ID", 0L );
                                LastID[ 1 ] = (long)reg.GetValue( "NBackUpLvl1ID", 0L );
                                LastID[ 2 ] = (long)reg.GetValue( "NBackUpLvl2ID", 0L );
                                LastID[ 3 ] = (long)reg.GetValue( "NBackUpLvl3ID", 0L );
                                LastID[ 4 ] = (long)reg.GetValue( "NBackUpLvl4ID", 0L );
                                do
                                {
                                    LastID[ Lvl ]++;
                                    // Each counter is printed negated, so its minus sign acts as a
                                    // separator. For example, level 2 with counters L0=3, L1=5 and
                                    // new L2=8 gives "backup-Lvl-2-8-5-3".
                                    sFileName = string.Format(
                                        System.Threading.Thread.CurrentThread.CurrentCulture,
                                        "{0}-Lvl-{1}{2}{3}{4}{5}{6}",
                                        sAlias,
                                        Lvl,
                                        ( Lvl < 4 ) ? "" : ( ( -LastID[ 4 ] ).ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) ),
                                        ( Lvl < 3 ) ? "" : ( ( -LastID[ 3 ] ).ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) ),
                                        ( Lvl < 2 ) ? "" : ( ( -LastID[ 2 ] ).ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) ),
                                        ( Lvl < 1 ) ? "" : ( ( -LastID[ 1 ] ).ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) ),
                                        ( -LastID[ 0 ] ).ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) );
                                }
                                while ( File.Exists( sNBackupDir + @"\lvl" + Lvl + @"\" + sFileName + ".zip" ) || File.Exists( sNBackupDir + @"\lvl" + Lvl + @"\" + sFileName + ".lzma" ) );
                                // Only the counter of the requested level is advanced and saved.
                                reg.SetValue( string.Format( System.Threading.Thread.CurrentThread.CurrentCulture, "NBackUpLvl{0}ID", Lvl.ToString( System.Threading.Thread.CurrentThread.CurrentCulture ) ), LastID[ Lvl ], RegistryValueKind.QWord );
                                reg.Flush();
                                reg.Close();
                                return sFileName;
                            }
                        }
                        catch ( Exception ex )
                        {
                            UnhandledExceptionHandler( ex );
                        }
                        return "dae";
                    }
                #endregion
                #region Filesystem
                    /// <summary>
                    /// Overwrites any file of the same name in the mirror directory. Failures are
                    /// logged and reported but do not stop the backup.
                    /// </summary>
                    private void CopyFile( string SourceFile )
                    {
                        try
                        {
                            FileInfo fi = new FileInfo( SourceFile );
                            File.Copy( SourceFile, sFS_MirrorPath + fi.Name, true );
                        }
                        catch ( ThreadAbortException tae )
                        { }
                        catch ( Exception ex )
                        {
                            UnhandledExceptionHandler( ex );
                        }
                        return;
                    }
                #endregion
                #region Backupinfo
                    /// <summary>
                    /// Writes the backup info for the final compressed file through FileTools, then
                    /// raises the completion event with that path.
                    /// </summary>
                    protected void OnBackupDone( string FileName, DateTime StartTime, TimeSpan Time )
                    {
                        FileTools.CreateBackupInfo( FileName, StartTime, Time );
                        if ( InsanityWorkerBackupDoneEvent != null )
                            InsanityWorkerBackupDoneEvent( this, FileName );
                    }
                #endregion
        #endregion
    }
}
