/*
 * Restores a Firebird database from a chain of nbackup incremental files at levels 0 to 4. On
 * load, the form takes the file it was opened with and works out its level from its "lvlN" folder.
 * It fills in the lower levels from sibling folders, checks that their creation times are in
 * order, and reads the target database, credentials, nbackup.exe path and temp folder from the
 * registry. Start runs RestoreBackUp on a worker thread, which unpacks each .zip or .lzma level
 * into the temp folder, builds one nbackup -R command in level order, runs it, deletes what it
 * unpacked and closes the form. While unpacking, a UI timer shows the size of the .nbk being
 * written, which it reads from fiTempFile and LZMAP, both set by the worker.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ServiceProcess;
using lannoLio;
using System.Threading;
using KellermanSoftware;
using KellermanSoftware.SharpZipWrapper;

namespace Insanity
{
    public class RestoreNBackup : Form
    {
        private Button btnRestore;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private GroupBox groupBox1;
        private TextBox txtNBKlvl4;
        private TextBox txtNBKlvl3;
        private TextBox txtNBKlvl2;
        private TextBox txtNBKlvl1;
        private TextBox txtNBKlvl0;
        private Button btnOFDlvl2;
        private Button btnOFDlvl1;
        private Button btnOFDlvl0;
        private Button btnOFDlvl4;
        private Button btnOFDlvl3;
        private IContainer components;
        /// <summary>
        /// Set by the worker thread for .zip levels only and read by tmr1_Tick on the UI thread to
        /// poll the size of the .nbk being extracted; null means there is no zip output to watch.
        /// </summary>
        private FileInfo fiTempFile;
        private String BackUpDir = "";
        private String UserGivenFile = "";
        /// <summary>
        /// Level 0 to 4 of UserGivenFile, parsed from its folder name or typed by the user; it
        /// decides which box gets the given file and how many lower levels are searched for.
        /// </summary>
        private int UserGivenFileLvl;
        
        
        private TextBox txtNbackup;
        private Button btnOFDN;
        private Label label22;
        private GroupBox groupBox6;
        private Label label21;
        private TextBox txtFBNPass;
        private TextBox txtFBNUser;
        private Label label20;
        private Button btnNdb;
        private Label label19;
        /// <summary>
        /// Progress sink passed to FileCompression.DecompressFile for .lzma levels; the timer shows
        /// its OutBytes while it is positive.
        /// </summary>
        private LZMA_Progressbar LZMAP = new LZMA_Progressbar();
        private Label label6;
        private TextBox txtTempDir;
        private Button btnTempDir;
        private ToolTip tt1;
        private ComboBox cbFBNPath;
        private Button btnExit;
        private System.Windows.Forms.Timer tmr1;
        private GroupBox gbTempFile;
        private TextBox txtTempFileSize;
        private Label label8;
        /// <summary>
        /// Lets StartTimer and StopTimer re-invoke themselves on the UI thread when called from the
        /// worker.
        /// </summary>
        private delegate void TimerDelegate();
        
        /// <summary>
        /// Only stores the path; the level, the lower levels and the registry settings are all
        /// worked out in RestoreNBackup_Load.
        /// </summary>
        public RestoreNBackup(string IncBackUpFileName)
        {
            InitializeComponent();
            UserGivenFile = IncBackUpFileName;
            
        }
        /// <summary>
        /// Fills the five level boxes from UserGivenFile and loads the settings. OK turns false
        /// when the level had to be typed in, and then no lower levels are searched for and no
        /// chronology check is done. The finally block runs on every early return too.
        /// </summary>
        void RestoreNBackup_Load(object sender, EventArgs e)
        {
            try {
                bool OK = true;
                // The level is the single digit right after the last "\lvl" ("/lvl" on Unix) in the path, so
                // "C:\backups\lvl3\a.zip" gives 3. A file outside such a folder has no known
                // level, so the user is asked for it.
                if (UserGivenFile.LastIndexOf(Path.DirectorySeparatorChar + "lvl") == -1){
                    MessageBox.Show(this, "Посоченият архив не се намира в подразбиращите се директории и нивото му не се подразбира!", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OK = false;
                    // A cancelled prompt leaves the form with empty boxes. The typed number is not
                    // range-checked, so a value outside 0 to 4 matches no case below.
                    if (!UserInputDialog.GetInt32(ref UserGivenFileLvl)) return;                            
                }else if (!Int32.TryParse(UserGivenFile.Substring(UserGivenFile.LastIndexOf(Path.DirectorySeparatorChar + "lvl") + 4, 1), out UserGivenFileLvl) ||
                          UserGivenFileLvl < 0 || UserGivenFileLvl > 4) return;
                
                // The parsed branch has returned unless the digit was 0 to 4. For example,
                // "...\lvl7\x.zip" or "...\lvlA\x.zip" returns here with all boxes empty.
                FileInfo tFileInfo = new FileInfo(UserGivenFile);
                string WorkDir = tFileInfo.DirectoryName;
                // Each case puts the given file in its own box and marks every higher level "n/a"
                // with its button disabled. When OK, it then walks down one level at a time. The
                // order matters, because each GetPreviousFile call is given the path just written
                // into the box above it.
                switch(UserGivenFileLvl){
                    case 0:
                        txtNBKlvl0.Text = UserGivenFile;
                        btnOFDlvl0.Enabled = false;
                        
                        txtNBKlvl1.Text = "n/a";
                        btnOFDlvl1.Enabled = false;
                        
                        txtNBKlvl2.Text = "n/a";
                        btnOFDlvl2.Enabled = false;
                        
                        txtNBKlvl3.Text = "n/a";
                        btnOFDlvl3.Enabled = false;
                        
                        txtNBKlvl4.Text = "n/a";
                        btnOFDlvl4.Enabled = false;
                        
                        break;
                    case 1:
                        txtNBKlvl1.Text = UserGivenFile;
                        btnOFDlvl1.Enabled = false;                        
                        
                        txtNBKlvl2.Text = "n/a";
                        btnOFDlvl2.Enabled = false;
                        
                        txtNBKlvl3.Text = "n/a";
                        btnOFDlvl3.Enabled = false;
                        
                        txtNBKlvl4.Text = "n/a";
                        btnOFDlvl4.Enabled = false;
                        
                        if (OK){                            
                            txtNBKlvl0.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl1", "lvl0"), txtNBKlvl1.Text);
                        }
                        break;
                    case 2:
                        txtNBKlvl2.Text = UserGivenFile;  
                        btnOFDlvl2.Enabled = false;                                                
                        
                        txtNBKlvl3.Text = "n/a";
                        btnOFDlvl3.Enabled = false;
                        
                        txtNBKlvl4.Text = "n/a";
                        btnOFDlvl4.Enabled = false;
                        
                        if (OK){                            
                            // The folder of level 1 is the level 2 folder with "lvl2" replaced,
                            // e.g. "C:\backups\lvl2" becomes "C:\backups\lvl1". Replace changes
                            // every occurrence of "lvl2" in the directory path.
                            txtNBKlvl1.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl2", "lvl1"), txtNBKlvl2.Text);
                            txtNBKlvl0.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl2", "lvl0"), txtNBKlvl1.Text);
                        }
                        break;
                    case 3:
                        txtNBKlvl3.Text = UserGivenFile;
                        btnOFDlvl3.Enabled = false;
                        
                        txtNBKlvl4.Text = "n/a";
                        btnOFDlvl4.Enabled = false;
                        
                        if (OK){                            
                            txtNBKlvl2.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl3", "lvl2"), txtNBKlvl3.Text);
                            txtNBKlvl1.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl3", "lvl1"), txtNBKlvl2.Text);
                            txtNBKlvl0.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl3", "lvl0"), txtNBKlvl1.Text);
                        }
                        break;
                    case 4:
                        txtNBKlvl4.Text = UserGivenFile; 
                        btnOFDlvl4.Enabled = false;

                        if (OK){                            
                            txtNBKlvl3.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl4", "lvl3"), txtNBKlvl4.Text);
                            txtNBKlvl2.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl4", "lvl2"), txtNBKlvl3.Text);
                            txtNBKlvl1.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl4", "lvl1"), txtNBKlvl2.Text);
                            txtNBKlvl0.Text = FileTools.GetPreviousFile(WorkDir.Replace("lvl4", "lvl0"), txtNBKlvl1.Text);
                        }
                        break;
                }
                if (OK){
                    FileInfo fi0,fi1,fi2,fi3,fi4;
                    // A level marked "n/a" keeps a null FileInfo, so the checks below skip it. fi0
                    // is built only when level 1 is present.
                    fi0 = fi1 = fi2 = fi3 = fi4 = null;
                    if (!txtNBKlvl4.Text.Equals("n/a")) fi4 = new FileInfo(txtNBKlvl4.Text);
                    if (!txtNBKlvl3.Text.Equals("n/a")) fi3 = new FileInfo(txtNBKlvl3.Text);
                    if (!txtNBKlvl2.Text.Equals("n/a")) fi2 = new FileInfo(txtNBKlvl2.Text);
                    if (!txtNBKlvl1.Text.Equals("n/a")) { fi1 = new FileInfo(txtNBKlvl1.Text);
                        if (!txtNBKlvl0.Text.Equals("n/a")) fi0 = new FileInfo(txtNBKlvl0.Text);
                    }
                    // Each level must be strictly newer than the one below it by creation time,
                    // which is the order in which the backups were taken. A level whose lower
                    // level was not found breaks the chronology too.
                    if (fi4 != null && (fi3 == null || fi4.CreationTime <= fi3.CreationTime) ||
                        fi3 != null && (fi2 == null || fi3.CreationTime <= fi2.CreationTime)||
                        fi2 != null && (fi1 == null || fi2.CreationTime <= fi1.CreationTime)||
                        fi1 != null && (fi0 == null || fi1.CreationTime <= fi0.CreationTime))
                    {
                        // Answering No closes the form. Yes keeps the boxes as they are and lets
                        // the restore go ahead.
                        if (MessageBox.Show(this, "Не мога да възстановя хронологията на архивите! Желаете ли да продължите (вероятно NBackUp ще откаже да разпъне базата)?", "Проблем", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No) Close();
                    }
                }
                RegistryKey rk;
                // Every value falls back to the default shown when it is missing from the key. The
                // stored password goes through Security.DecryptStr before it is shown.
                using(rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity", true)){
                    BackUpDir = (string)rk.GetValue("N_BackupDir", @"C:\backups\");
                    txtTempDir.Text = (string)rk.GetValue("TempDir", @"C:\temp\");
                    cbFBNPath.Text = (string)rk.GetValue("N_FB_Path", @"C:\program files\dalvodor\aton\aton.fdb");
                    txtFBNUser.Text = (string)rk.GetValue("N_FB_User", @"SYSDBA");
                    txtFBNPass.Text = Security.DecryptStr((string)rk.GetValue("N_FB_Pass", ""), "ENCRYPTION_KEY_PLACEHOLDER");
                    txtNbackup.Text = (string)rk.GetValue("NbackupPos", @"C:\Program Files\Firebird\Firebird_2_0\bin\nbackup.exe");
                }
                using (rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules", true))
                {
                    string[] subKeys = rk.GetSubKeyNames();
                    foreach (string schedule in subKeys)
                    {
                        using (RegistryKey schrk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules\" + schedule, true))
                        {
                            if (((string)schrk.GetValue("FbHost", @"127.0.0.1/3050")).StartsWith("127.0.0.1"))
                            {
                                cbFBNPath.Items.Add((string)schrk.GetValue("FbPath", @"aton.fdb"));
                            }
                        }
                    }
                }
            } finally {
                // When Program.MasterOfDisasterHasStartedInsanity is set, all the level paths, the
                // tool path and the temp folder become editable and every browse button is
                // enabled, even those disabled above. A PasswordChar of 0 shows the password as
                // plain text.
                if (Program.MasterOfDisasterHasStartedInsanity){
                    txtNBKlvl0.ReadOnly = false;
                    txtNBKlvl1.ReadOnly = false;
                    txtNBKlvl2.ReadOnly = false;
                    txtNBKlvl3.ReadOnly = false;
                    txtNBKlvl4.ReadOnly = false;
                    btnOFDlvl0.Enabled = true;
                    btnOFDlvl1.Enabled = true;
                    btnOFDlvl2.Enabled = true;
                    btnOFDlvl3.Enabled = true;
                    btnOFDlvl4.Enabled = true;
                    txtFBNPass.PasswordChar = (char)0;
                    txtNbackup.ReadOnly = false;
                    txtTempDir.ReadOnly = false;
                }
            }
        }
        void btnTempDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog() == DialogResult.Cancel) return;
            // Temp paths are later built by plain concatenation (txtTempDir.Text + file name), so
            // the folder must end with a backslash; the registry default "C:\temp\" does too.
            txtTempDir.Text = fbd.SelectedPath + @"\";
        }
        void btnOFDN_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            // The filter only lists files named exactly nbackup.exe.
            ofd.Filter = @"Firebird 2.0 BackUpTool|nbackup.exe";
            ofd.Multiselect = false;
            ofd.ValidateNames = true;
            if (ofd.ShowDialog() == DialogResult.Cancel) return;
            txtNbackup.Text = ofd.FileName;
        }
        void btnNdb_Click(object sender, EventArgs e)
        {
            // A save dialog is used because the target database usually does not exist yet;
            // nbackup creates it.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.CheckPathExists = true;
            sfd.Filter = @"Firebird database |*.fdb";
            sfd.ValidateNames = true;
            sfd.OverwritePrompt = true;
            if (sfd.ShowDialog() == DialogResult.Cancel) return;
            cbFBNPath.Text = sfd.FileName;
            // An existing database at the chosen path is removed only when the restore starts.
        }
        /// <summary>
        /// Deletes an existing target only after the user confirms it, because nbackup is run with
        /// -R to create the database from scratch. It then disables the form and starts the worker,
        /// which re-enables the form and closes it when it finishes.
        /// </summary>
        void btnRestore_Click(object sender, EventArgs e)
        {
            if (File.Exists(cbFBNPath.Text)){
                if (MessageBox.Show(this, @"Съществува база с желаното име! Желаете ли да презапишете върху нея?", @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) return;
                File.Delete(cbFBNPath.Text);
            }
            Thread NB = new Thread(RestoreBackUp);
            this.Enabled = false;
            NB.Start();            
            // The thread is already running, so unpacking goes on while this message is open.
            MessageBox.Show(this, @"Започнах разархивирането", "Инфо", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Text = @"Разархивирането започна в " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        }
        /// <summary>
        /// Wraps a value in double quotes and escapes inner quotes with a backslash, e.g. ab"c
        /// becomes "ab\"c".
        /// </summary>
        static string QuoteArg(string value)
        {
            return "\"" + value.Replace("\"", "\\\"") + "\"";
        }
        /// <summary>
        /// Runs on the worker thread and reads the settings from the form's boxes. It reaches the
        /// UI only through Invoke, StartTimer and StopTimer. Whatever the outcome, the finally
        /// block closes the form.
        /// </summary>
        void RestoreBackUp()
        {
            try
            {
                // The array index equals the backup level, and nbackup receives the files in this
                // order.
                FileInfo[] fis = {
                        new FileInfo(txtNBKlvl0.Text),
                        new FileInfo(txtNBKlvl1.Text),
                        new FileInfo(txtNBKlvl2.Text),
                        new FileInfo(txtNBKlvl3.Text),
                        new FileInfo(txtNBKlvl4.Text)
                };
                // Credentials and target come first, and each level's file is appended after them.
                // Example: "-U "SYSDBA" -P "pw" -R "C:\db.fdb"  "C:\temp\a.nbk"  "C:\temp\b.nbk"".
                string sparams = "-U " + QuoteArg(txtFBNUser.Text) +  " -P " + QuoteArg(txtFBNPass.Text) + " -R \"" + cbFBNPath.Text  + "\" ";
                ZipHelper zh = new ZipHelper();
                // Only what the loop unpacks into the temp folder is deleted afterwards.
                bool[] unpacked = new bool[5];
                StartTimer();
                // The loop ends at the first level whose file does not exist, such as an "n/a"
                // box, so no level above a gap is passed to nbackup.
                for (int i = 0; i < 5 && fis[i].Exists; i++){
                    fiTempFile = null;
                    LZMAP.SetProgress(0, 0);
                    switch (fis[i].Extension){
                        case ".zip":
                            // The archive is expected to hold an .nbk with the same base name,
                            // e.g. "a.zip" gives "<temp>a.nbk". Setting fiTempFile lets the timer
                            // watch that file grow.
                            fiTempFile = new FileInfo(txtTempDir.Text + fis[i].Name.Replace(@".zip", @".nbk"));
                            zh.ExtractFilesFromZip(fis[i].FullName, txtTempDir.Text, "");
                            sparams += " \"" + txtTempDir.Text + fis[i].Name.Replace(@".zip", @".nbk") + "\"";
                            unpacked[i] = true;
                            break;
                        case ".lzma":
                            FileCompression.DecompressFile(fis[i].FullName, txtTempDir.Text + fis[i].Name.Replace(@".lzma", @".nbk"), LZMAP);
                            sparams += " \"" + txtTempDir.Text + fis[i].Name.Replace(@".lzma", @".nbk") + "\"";
                            unpacked[i] = true;
                            break;
                        case @".nbk":
                            // A plain .nbk is passed from where it is, with no copy in the temp
                            // folder.
                            sparams += " \"" + fis[i].FullName + "\"";
                            break;
                        default:
                            // An unknown extension adds nothing to the command, and the loop goes
                            // on with the next level.
                            Invoke((MethodInvoker)delegate { MessageBox.Show(this, @"Невалидно разширение", @"Невъзможна грешка", MessageBoxButtons.OK,  MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); });
                            break;
                    }
                    // This entry now points at the .nbk in the temp folder, for example "a.lzma"
                    // becomes "<temp>\a.nbk", so the cleanup below deletes what was unpacked. An
                    // .nbk picked directly is not unpacked, so it is never deleted.
                    fis[i] = new FileInfo(txtTempDir.Text + fis[i].Name.Replace(fis[i].Extension, ".nbk"));
                }
                // gbTempFile stays visible after the timer stops, showing the last size.
                StopTimer();
                ProcessStartInfo psiNB = new ProcessStartInfo(txtNbackup.Text, sparams);
                // UseShellExecute must be false for standard output to be redirected.
                psiNB.UseShellExecute = false;
                psiNB.WindowStyle = ProcessWindowStyle.Hidden;
                psiNB.CreateNoWindow = true;
                psiNB.ErrorDialog = false;
                psiNB.RedirectStandardOutput = true;
                Process prsNB = Process.Start(psiNB);
                // The output is read while nbackup runs, so that a full pipe cannot stop it.
                string outnb = prsNB.StandardOutput.ReadToEnd();
                prsNB.WaitForExit();
                // Only entries marked in unpacked are deleted, and only if the .nbk is still in
                // the temp folder.
                for (int i = 0; i < 5; i++) if (unpacked[i] && fis[i].Exists) fis[i].Delete();
                // The finish time and everything nbackup printed are shown on the UI thread.
                Invoke((MethodInvoker)delegate { MessageBox.Show(this, "Разархивирането завърши в " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "\nИзход от nbackup.exe : \n" + outnb, "Инфо", MessageBoxButtons.OK, MessageBoxIcon.Information); });
            }
            catch (Exception ex)
            {
                // Any failure, from unpacking to starting nbackup, ends up here with its full
                // exception text; the finally block then closes the form.
                Invoke((MethodInvoker)delegate { MessageBox.Show(this, ex.ToString(), "Необработена грешка", MessageBoxButtons.OK, MessageBoxIcon.Error); });
            }
            finally
            {
                // Mono does not close a disabled form.
                Invoke((MethodInvoker)delegate
                {
                    this.Enabled = true;
                    this.Close();
                });
            }
        }

        /// <summary>
        /// UserInputDialog.GetFile returns an empty string when nothing is picked, and the box then
        /// keeps its old path. The five handlers differ only in the box they fill.
        /// </summary>
        void btnOFDlvl0_Click(object sender, EventArgs e)
        {
            string path = UserInputDialog.GetFile(@"Firebird Archived Incremental Backup (*.zip)|*.zip|Firebird Incremental Backup (*.nbk)|*.nbk|Firebird LZMA Archived Incremental Backup (*.lzma)|*.lzma");
            if (path != @"") txtNBKlvl0.Text = path;
        }
        void btnOFDlvl1_Click(object sender, EventArgs e)
        {
            string path = UserInputDialog.GetFile(@"Firebird Archived Incremental Backup (*.zip)|*.zip|Firebird Incremental Backup (*.nbk)|*.nbk|Firebird LZMA Archived Incremental Backup (*.lzma)|*.lzma");
            if (path != @"") txtNBKlvl1.Text = path;
        }
        void btnOFDlvl2_Click(object sender, EventArgs e)
        {
            string path = UserInputDialog.GetFile(@"Firebird Archived Incremental Backup (*.zip)|*.zip|Firebird Incremental Backup (*.nbk)|*.nbk|Firebird LZMA Archived Incremental Backup (*.lzma)|*.lzma");
            if (path != @"") txtNBKlvl2.Text = path;
        }
        void btnOFDlvl3_Click(object sender, EventArgs e)
        {
            string path = UserInputDialog.GetFile(@"Firebird Archived Incremental Backup (*.zip)|*.zip|Firebird Incremental Backup (*.nbk)|*.nbk|Firebird LZMA Archived Incremental Backup (*.lzma)|*.lzma");
            if (path != @"") txtNBKlvl3.Text = path;
        }
        void btnOFDlvl4_Click(object sender, EventArgs e)
        {
            string path = UserInputDialog.GetFile(@"Firebird Archived Incremental Backup (*.zip)|*.zip|Firebird Incremental Backup (*.nbk)|*.nbk|Firebird LZMA Archived Incremental Backup (*.lzma)|*.lzma");
            if (path != @"") txtNBKlvl4.Text = path;
        }

        

        /// <summary>
        /// The tooltip shows the file's last write time, or is cleared when the path does not
        /// exist, as with "n/a". This also fires when RestoreNBackup_Load fills the box.
        /// </summary>
        void txtNBKlvl0_TextChanged(object sender, EventArgs e)
        {
            FileInfo fi = new FileInfo(txtNBKlvl0.Text);
            if (fi.Exists) tt1.SetToolTip(txtNBKlvl0, "Последна модификация на файла : " + fi.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss"));
            else tt1.SetToolTip(txtNBKlvl0, "");
        }
        void txtNBKlvl1_TextChanged(object sender, EventArgs e)
        {
            FileInfo fi = new FileInfo(txtNBKlvl1.Text);
            if (fi.Exists) tt1.SetToolTip(txtNBKlvl1, "Последна модификация на файла : " + fi.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss"));
            else tt1.SetToolTip(txtNBKlvl1, "");
        }
        void txtNBKlvl2_TextChanged(object sender, EventArgs e)
        {
            FileInfo fi = new FileInfo(txtNBKlvl2.Text);
            if (fi.Exists) tt1.SetToolTip(txtNBKlvl2, "Последна модификация на файла : " + fi.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss"));
            else tt1.SetToolTip(txtNBKlvl2, "");
        }
        void txtNBKlvl3_TextChanged(object sender, EventArgs e)
        {
            FileInfo fi = new FileInfo(txtNBKlvl3.Text);
            if (fi.Exists) tt1.SetToolTip(txtNBKlvl3, "Последна модификация на файла : " + fi.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss"));
            else tt1.SetToolTip(txtNBKlvl3, "");
        }
        void txtNBKlvl4_TextChanged(object sender, EventArgs e)
        {
            FileInfo fi = new FileInfo(txtNBKlvl4.Text);
            if (fi.Exists) tt1.SetToolTip(txtNBKlvl4, "Последна модификация на файла : " + fi.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss"));
            else tt1.SetToolTip(txtNBKlvl4, "");
        }
        void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// RestoreBackUp calls this from the worker, so it re-invokes itself on the UI thread,
        /// where a WinForms Timer must be started. Invoke blocks the worker until the timer is
        /// running and the status box is visible.
        /// </summary>
        private void StartTimer()
        {
            if (InvokeRequired)
            {
                TimerDelegate td = new TimerDelegate(StartTimer);
                Invoke(td);
            }
            else
            {
                tmr1.Start();
                gbTempFile.Visible = true;
            }
        }
        /// <summary>
        /// Called from the worker as well, so it marshals the same way. It stops the timer only if
        /// it is running.
        /// </summary>
        private void StopTimer()
        {
            if (InvokeRequired)
            {
                TimerDelegate td = new TimerDelegate(StopTimer);
                Invoke(td);
            }
            else
            {
                if (tmr1.Enabled)
                {
                    tmr1.Stop();
                }
            }
        }
        /// <summary>
        /// For .lzma levels, a positive OutBytes gives the progress. Otherwise the size of the
        /// zip's output file is polled, and Refresh is needed because FileInfo keeps its length and
        /// Exists from its last read.
        /// </summary>
        void tmr1_Tick(object sender, EventArgs e)
        {
            if (LZMAP.OutBytes > 0)
            {
                txtTempFileSize.Text = Formats.AbsSize(LZMAP.OutBytes);
            }
            else if (fiTempFile != null)
            {
                fiTempFile.Refresh();
                if (fiTempFile.Exists) txtTempFileSize.Text = Formats.AbsSize(fiTempFile.Length);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                // components holds the tooltip and the timer, which are created with it, so
                // disposing it releases both.
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.btnRestore = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOFDlvl4 = new System.Windows.Forms.Button();
            this.btnOFDlvl3 = new System.Windows.Forms.Button();
            this.btnOFDlvl2 = new System.Windows.Forms.Button();
            this.btnOFDlvl1 = new System.Windows.Forms.Button();
            this.btnOFDlvl0 = new System.Windows.Forms.Button();
            this.txtNBKlvl4 = new System.Windows.Forms.TextBox();
            this.txtNBKlvl3 = new System.Windows.Forms.TextBox();
            this.txtNBKlvl2 = new System.Windows.Forms.TextBox();
            this.txtNBKlvl1 = new System.Windows.Forms.TextBox();
            this.txtNBKlvl0 = new System.Windows.Forms.TextBox();
            this.txtNbackup = new System.Windows.Forms.TextBox();
            this.btnOFDN = new System.Windows.Forms.Button();
            this.label22 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.cbFBNPath = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtFBNPass = new System.Windows.Forms.TextBox();
            this.txtFBNUser = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.btnNdb = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTempDir = new System.Windows.Forms.TextBox();
            this.btnTempDir = new System.Windows.Forms.Button();
            this.tt1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnExit = new System.Windows.Forms.Button();
            this.tmr1 = new System.Windows.Forms.Timer(this.components);
            this.gbTempFile = new System.Windows.Forms.GroupBox();
            this.txtTempFileSize = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.gbTempFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRestore
            // 
            this.btnRestore.Image = global::Insanity.Properties.Resources.OrangeArrow_16x16;
            this.btnRestore.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRestore.Location = new System.Drawing.Point(429, 349);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(73, 23);
            this.btnRestore.TabIndex = 22;
            this.btnRestore.Text = "&Започни";
            this.btnRestore.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tt1.SetToolTip(this.btnRestore, "Започва разпъването");
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Файл ниво 0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Ф&айл ниво 1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Фа&йл ниво 2";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Фай&л ниво 3";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 120);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Файл &ниво 4";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnOFDlvl4);
            this.groupBox1.Controls.Add(this.btnOFDlvl3);
            this.groupBox1.Controls.Add(this.btnOFDlvl2);
            this.groupBox1.Controls.Add(this.btnOFDlvl1);
            this.groupBox1.Controls.Add(this.btnOFDlvl0);
            this.groupBox1.Controls.Add(this.txtNBKlvl4);
            this.groupBox1.Controls.Add(this.txtNBKlvl3);
            this.groupBox1.Controls.Add(this.txtNBKlvl2);
            this.groupBox1.Controls.Add(this.txtNBKlvl1);
            this.groupBox1.Controls.Add(this.txtNBKlvl0);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(575, 149);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Части на архива";
            // 
            // btnOFDlvl4
            // 
            this.btnOFDlvl4.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFDlvl4.Location = new System.Drawing.Point(537, 117);
            this.btnOFDlvl4.Name = "btnOFDlvl4";
            this.btnOFDlvl4.Size = new System.Drawing.Size(32, 20);
            this.btnOFDlvl4.TabIndex = 14;
            this.tt1.SetToolTip(this.btnOFDlvl4, "Изважда диалог за избор на файл");
            this.btnOFDlvl4.UseVisualStyleBackColor = true;
            this.btnOFDlvl4.Click += new System.EventHandler(this.btnOFDlvl4_Click);
            // 
            // btnOFDlvl3
            // 
            this.btnOFDlvl3.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFDlvl3.Location = new System.Drawing.Point(537, 91);
            this.btnOFDlvl3.Name = "btnOFDlvl3";
            this.btnOFDlvl3.Size = new System.Drawing.Size(32, 20);
            this.btnOFDlvl3.TabIndex = 11;
            this.tt1.SetToolTip(this.btnOFDlvl3, "Изважда диалог за избор на файл");
            this.btnOFDlvl3.UseVisualStyleBackColor = true;
            this.btnOFDlvl3.Click += new System.EventHandler(this.btnOFDlvl3_Click);
            // 
            // btnOFDlvl2
            // 
            this.btnOFDlvl2.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFDlvl2.Location = new System.Drawing.Point(537, 65);
            this.btnOFDlvl2.Name = "btnOFDlvl2";
            this.btnOFDlvl2.Size = new System.Drawing.Size(32, 20);
            this.btnOFDlvl2.TabIndex = 8;
            this.tt1.SetToolTip(this.btnOFDlvl2, "Изважда диалог за избор на файл");
            this.btnOFDlvl2.UseVisualStyleBackColor = true;
            this.btnOFDlvl2.Click += new System.EventHandler(this.btnOFDlvl2_Click);
            // 
            // btnOFDlvl1
            // 
            this.btnOFDlvl1.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFDlvl1.Location = new System.Drawing.Point(537, 39);
            this.btnOFDlvl1.Name = "btnOFDlvl1";
            this.btnOFDlvl1.Size = new System.Drawing.Size(32, 20);
            this.btnOFDlvl1.TabIndex = 5;
            this.tt1.SetToolTip(this.btnOFDlvl1, "Изважда диалог за избор на файл");
            this.btnOFDlvl1.UseVisualStyleBackColor = true;
            this.btnOFDlvl1.Click += new System.EventHandler(this.btnOFDlvl1_Click);
            // 
            // btnOFDlvl0
            // 
            this.btnOFDlvl0.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFDlvl0.Location = new System.Drawing.Point(537, 13);
            this.btnOFDlvl0.Name = "btnOFDlvl0";
            this.btnOFDlvl0.Size = new System.Drawing.Size(32, 20);
            this.btnOFDlvl0.TabIndex = 2;
            this.tt1.SetToolTip(this.btnOFDlvl0, "Изважда диалог за избор на файл");
            this.btnOFDlvl0.UseVisualStyleBackColor = true;
            this.btnOFDlvl0.Click += new System.EventHandler(this.btnOFDlvl0_Click);
            // 
            // txtNBKlvl4
            // 
            this.txtNBKlvl4.Location = new System.Drawing.Point(84, 117);
            this.txtNBKlvl4.Name = "txtNBKlvl4";
            this.txtNBKlvl4.ReadOnly = true;
            this.txtNBKlvl4.Size = new System.Drawing.Size(447, 20);
            this.txtNBKlvl4.TabIndex = 13;
            this.tt1.SetToolTip(this.txtNBKlvl4, "Файлът, който да бъде използван за ниво 4");
            this.txtNBKlvl4.TextChanged += new System.EventHandler(this.txtNBKlvl4_TextChanged);
            // 
            // txtNBKlvl3
            // 
            this.txtNBKlvl3.Location = new System.Drawing.Point(84, 91);
            this.txtNBKlvl3.Name = "txtNBKlvl3";
            this.txtNBKlvl3.ReadOnly = true;
            this.txtNBKlvl3.Size = new System.Drawing.Size(447, 20);
            this.txtNBKlvl3.TabIndex = 10;
            this.tt1.SetToolTip(this.txtNBKlvl3, "Файлът, който да бъде използван за ниво 3");
            this.txtNBKlvl3.TextChanged += new System.EventHandler(this.txtNBKlvl3_TextChanged);
            // 
            // txtNBKlvl2
            // 
            this.txtNBKlvl2.Location = new System.Drawing.Point(84, 65);
            this.txtNBKlvl2.Name = "txtNBKlvl2";
            this.txtNBKlvl2.ReadOnly = true;
            this.txtNBKlvl2.Size = new System.Drawing.Size(447, 20);
            this.txtNBKlvl2.TabIndex = 7;
            this.tt1.SetToolTip(this.txtNBKlvl2, "Файлът, който да бъде използван за ниво 2");
            this.txtNBKlvl2.TextChanged += new System.EventHandler(this.txtNBKlvl2_TextChanged);
            // 
            // txtNBKlvl1
            // 
            this.txtNBKlvl1.Location = new System.Drawing.Point(84, 39);
            this.txtNBKlvl1.Name = "txtNBKlvl1";
            this.txtNBKlvl1.ReadOnly = true;
            this.txtNBKlvl1.Size = new System.Drawing.Size(447, 20);
            this.txtNBKlvl1.TabIndex = 4;
            this.tt1.SetToolTip(this.txtNBKlvl1, "Файлът, който да бъде използван за ниво 1");
            this.txtNBKlvl1.TextChanged += new System.EventHandler(this.txtNBKlvl1_TextChanged);
            // 
            // txtNBKlvl0
            // 
            this.txtNBKlvl0.Location = new System.Drawing.Point(84, 13);
            this.txtNBKlvl0.Name = "txtNBKlvl0";
            this.txtNBKlvl0.ReadOnly = true;
            this.txtNBKlvl0.Size = new System.Drawing.Size(447, 20);
            this.txtNBKlvl0.TabIndex = 1;
            this.tt1.SetToolTip(this.txtNBKlvl0, "Файлът, който да бъде използван за ниво 0");
            this.txtNBKlvl0.TextChanged += new System.EventHandler(this.txtNBKlvl0_TextChanged);
            // 
            // txtNbackup
            // 
            this.txtNbackup.Location = new System.Drawing.Point(12, 253);
            this.txtNbackup.Name = "txtNbackup";
            this.txtNbackup.ReadOnly = true;
            this.txtNbackup.Size = new System.Drawing.Size(530, 20);
            this.txtNbackup.TabIndex = 17;
            this.txtNbackup.Text = "C:\\Program Files\\Firebird\\Firebird_2_0\\bin\\nbackup.exe";
            this.tt1.SetToolTip(this.txtNbackup, "Пълен път до nbackup.exe, който да бъде използван при архивирането");
            // 
            // btnOFDN
            // 
            this.btnOFDN.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFDN.Location = new System.Drawing.Point(548, 253);
            this.btnOFDN.Name = "btnOFDN";
            this.btnOFDN.Size = new System.Drawing.Size(32, 20);
            this.btnOFDN.TabIndex = 18;
            this.tt1.SetToolTip(this.btnOFDN, "Изважда диалог за избор на файл");
            this.btnOFDN.UseVisualStyleBackColor = true;
            this.btnOFDN.Click += new System.EventHandler(this.btnOFDN_Click);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(9, 237);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(101, 13);
            this.label22.TabIndex = 16;
            this.label22.Text = "&Място на Nbackup";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cbFBNPath);
            this.groupBox6.Controls.Add(this.label21);
            this.groupBox6.Controls.Add(this.txtFBNPass);
            this.groupBox6.Controls.Add(this.txtFBNUser);
            this.groupBox6.Controls.Add(this.label20);
            this.groupBox6.Controls.Add(this.btnNdb);
            this.groupBox6.Controls.Add(this.label19);
            this.groupBox6.Location = new System.Drawing.Point(12, 167);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(575, 68);
            this.groupBox6.TabIndex = 15;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "База";
            // 
            // cbFBNPath
            // 
            this.cbFBNPath.FormattingEnabled = true;
            this.cbFBNPath.Location = new System.Drawing.Point(44, 13);
            this.cbFBNPath.Name = "cbFBNPath";
            this.cbFBNPath.Size = new System.Drawing.Size(487, 21);
            this.cbFBNPath.TabIndex = 7;
            this.tt1.SetToolTip(this.cbFBNPath, "Пълен път до базата, която да бъде архивирана");
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(299, 43);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(45, 13);
            this.label21.TabIndex = 5;
            this.label21.Text = "Па&рола";
            // 
            // txtFBNPass
            // 
            this.txtFBNPass.Location = new System.Drawing.Point(350, 40);
            this.txtFBNPass.Name = "txtFBNPass";
            this.txtFBNPass.PasswordChar = '*';
            this.txtFBNPass.Size = new System.Drawing.Size(140, 20);
            this.txtFBNPass.TabIndex = 6;
            this.tt1.SetToolTip(this.txtFBNPass, "Парола за локалният сървър");
            // 
            // txtFBNUser
            // 
            this.txtFBNUser.Location = new System.Drawing.Point(79, 40);
            this.txtFBNUser.Name = "txtFBNUser";
            this.txtFBNUser.Size = new System.Drawing.Size(140, 20);
            this.txtFBNUser.TabIndex = 4;
            this.tt1.SetToolTip(this.txtFBNUser, "Потребител за локалният сървър");
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(8, 43);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(67, 13);
            this.label20.TabIndex = 3;
            this.label20.Text = "П&отребител";
            // 
            // btnNdb
            // 
            this.btnNdb.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnNdb.Location = new System.Drawing.Point(537, 14);
            this.btnNdb.Name = "btnNdb";
            this.btnNdb.Size = new System.Drawing.Size(32, 20);
            this.btnNdb.TabIndex = 2;
            this.tt1.SetToolTip(this.btnNdb, "Изважда диалог за избор на файл");
            this.btnNdb.UseVisualStyleBackColor = true;
            this.btnNdb.Click += new System.EventHandler(this.btnNdb_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(6, 16);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(32, 13);
            this.label19.TabIndex = 0;
            this.label19.Text = "&База";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 285);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 13);
            this.label6.TabIndex = 19;
            this.label6.Text = "&Временна директория";
            // 
            // txtTempDir
            // 
            this.txtTempDir.Location = new System.Drawing.Point(12, 301);
            this.txtTempDir.Name = "txtTempDir";
            this.txtTempDir.ReadOnly = true;
            this.txtTempDir.Size = new System.Drawing.Size(530, 20);
            this.txtTempDir.TabIndex = 20;
            this.tt1.SetToolTip(this.txtTempDir, "Директория, която да съдържа междинните файлове при архивиране");
            // 
            // btnTempDir
            // 
            this.btnTempDir.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnTempDir.Location = new System.Drawing.Point(548, 301);
            this.btnTempDir.Name = "btnTempDir";
            this.btnTempDir.Size = new System.Drawing.Size(32, 20);
            this.btnTempDir.TabIndex = 21;
            this.tt1.SetToolTip(this.btnTempDir, "Изважда диалог за избор на папка");
            this.btnTempDir.UseVisualStyleBackColor = true;
            this.btnTempDir.Click += new System.EventHandler(this.btnTempDir_Click);
            // 
            // tt1
            // 
            this.tt1.AutoPopDelay = 10000;
            this.tt1.InitialDelay = 500;
            this.tt1.ReshowDelay = 100;
            this.tt1.ShowAlways = true;
            // 
            // btnExit
            // 
            this.btnExit.Image = global::Insanity.Properties.Resources.delete_16x16;
            this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExit.Location = new System.Drawing.Point(507, 349);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(73, 23);
            this.btnExit.TabIndex = 23;
            this.btnExit.Text = "&Отказ";
            this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tt1.SetToolTip(this.btnExit, "Затваря прозорецът");
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tmr1
            // 
            this.tmr1.Tick += new System.EventHandler(this.tmr1_Tick);
            // 
            // gbTempFile
            // 
            this.gbTempFile.Controls.Add(this.txtTempFileSize);
            this.gbTempFile.Controls.Add(this.label8);
            this.gbTempFile.Location = new System.Drawing.Point(12, 327);
            this.gbTempFile.Name = "gbTempFile";
            this.gbTempFile.Size = new System.Drawing.Size(212, 45);
            this.gbTempFile.TabIndex = 24;
            this.gbTempFile.TabStop = false;
            this.gbTempFile.Text = "Статус на разархивирането";
            this.gbTempFile.Visible = false;
            // 
            // txtTempFileSize
            // 
            this.txtTempFileSize.Location = new System.Drawing.Point(96, 18);
            this.txtTempFileSize.Name = "txtTempFileSize";
            this.txtTempFileSize.Size = new System.Drawing.Size(110, 20);
            this.txtTempFileSize.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Размер на .nbk";
            // 
            // RestoreNBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 379);
            this.Controls.Add(this.gbTempFile);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnTempDir);
            this.Controls.Add(this.txtTempDir);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtNbackup);
            this.Controls.Add(this.btnOFDN);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnRestore);
            this.MaximumSize = new System.Drawing.Size(600, 428);
            this.MinimumSize = new System.Drawing.Size(600, 413);
            this.Name = "RestoreNBackup";
            this.ShowInTaskbar = false;
            this.Text = "Разпъване на Incremental Backup";
            this.Load += new System.EventHandler(this.RestoreNBackup_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.gbTempFile.ResumeLayout(false);
            this.gbTempFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
