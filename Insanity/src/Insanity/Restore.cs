/*
 * Restores a Firebird database from a backup file whose path the constructor puts in lblBackUp. On
 * load the form fills the connection fields and the gbak.exe location from a registry key.
 * btnStart_Click starts a worker thread that runs either _Restore, which launches gbak.exe with
 * built-up arguments, or _RestoreInternal, which uses the Firebird client's restore service
 * against an embedded server. Both workers first unpack a .zip or .lzma backup into the temp
 * directory as a .fbk while tmr1 shows its growing size. Both then delete the unpacked file and
 * close the form in finally, touching controls only through Invoke, StartTimer and StopTimer.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Configuration.Install;
using System.ServiceProcess;
using Microsoft.Win32;

namespace Insanity
{
    public class Restore : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label lblBackUp;
        private Label label2;
        private System.Windows.Forms.TextBox txtTemp;
        private System.Windows.Forms.Button btnOFD;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label6;
        private Label label5;
        private Label label4;
        private TextBox txtFB_Pass;
        private TextBox txtFB_User;
        private TextBox txtFB_Path;
        private Label label3;
        private TextBox txtFB_Host;
        private Button btnStart;
        private ToolTip toolTip1;
        private RadioButton rbReplace;
        private RadioButton rbCreateNew;
        private CheckBox cbDeactivateIndexes;
        private CheckBox cbNoShadows;
        private CheckBox cbNoValidity;
        private CheckBox cbOneAtATime;
        private CheckBox cbUseAllSpace;
        private ComboBox cbPageSize;
        private Label label7;
        private CheckBox cbHideGbak;
        private GroupBox gbTempFile;
        private TextBox txtTempFileSize;
        private Label label8;
        private System.Windows.Forms.Timer tmr1;
        /// <summary>
        /// Set only in the .zip branch of either worker. tmr1_Tick polls it from the UI thread to
        /// show extraction progress, and it stays null for .lzma and .fbk sources.
        /// </summary>
        private FileInfo fiTempFile;
        /// <summary>
        /// Location of gbak.exe, read in Restore_Load and used only by _Restore.
        /// </summary>
        private string GbakPos="";

        /// <summary>
        /// Passed to DecompressFile so that tmr1_Tick can read OutBytes while an .lzma backup is
        /// being unpacked.
        /// </summary>
        private lannoLio.LZMA_Progressbar LZMAP = new lannoLio.LZMA_Progressbar();

        private Button btnGiveMeList;
        private CheckBox cbInternal;

        /// <summary>
        /// The backup path lives only in lblBackUp.Text. Both workers read its extension to choose
        /// the unpack branch and to decide what to delete afterwards.
        /// </summary>
        public Restore(string BackUpFileName)
        {
            InitializeComponent();
            lblBackUp.Text = BackUpFileName;

        }

        private void btnOFD_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            FBD.ShowNewFolderButton = true;
            // Cancel leaves the current temp directory unchanged.
            if (FBD.ShowDialog() == DialogResult.Cancel) return;
            txtTemp.Text = FBD.SelectedPath;
            
        }

        private void Restore_Load(object sender, EventArgs e)
        {
            // When this program-wide flag is set, the password is shown in clear and the temp
            // directory becomes editable. Otherwise txtTemp stays read-only and only btnOFD can
            // change it.
            if (Program.MasterOfDisasterHasStartedInsanity)
            {
                txtFB_Pass.PasswordChar = '\0';
                txtTemp.ReadOnly = false;
            }

            // Creates the key on first run so that the OpenSubKey call below returns a key rather
            // than null.
            if (Registry.LocalMachine.OpenSubKey("software\\callaren\\Insanity", false) == null)
                Registry.LocalMachine.CreateSubKey("software\\callaren\\Insanity");

            RegistryKey K = Registry.LocalMachine.OpenSubKey("software\\callaren\\Insanity", false);

            // The stored password is kept encrypted and DecryptStr turns it back into text. A
            // missing value passes an empty string to DecryptStr.
            txtFB_Pass.Text = lannoLio.Security.DecryptStr((string)K.GetValue("FB_Pass", ""), "ENCRYPTION_KEY_PLACEHOLDER");
            txtFB_Path.Text = (string)K.GetValue("FB_N_Path", "aton.fdb");
            txtFB_User.Text = (string)K.GetValue("FB_N_User", "SYSDBA");
            txtTemp.Text = (string)K.GetValue("TempDir", @"C:\temp\");
            // Each GetValue default applies only when that value is absent from the key.
            GbakPos = (string)K.GetValue("GbakPos", @"C:\Program Files\Firebird\Firebird_2_0\bin\gbak.exe");
           
            K.Close();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (rbReplace.Checked)
            {
                // Overwriting an existing database needs an explicit Yes. Create New starts
                // without asking.
                if (MessageBox.Show(this,"Избрано е презаписване върху съществуваща база. Да продължа ли?","Въпрос",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }


            // The restore runs on a separate thread so the dialog keeps processing messages and
            // tmr1 can tick. cbInternal chooses between the gbak route and the embedded route.
            Thread _t = cbInternal.Checked ? new Thread(this._RestoreInternal) : new Thread(this._Restore);
            _t.Start();

        }

        /// <summary>
        /// Wraps the value in double quotes and puts a backslash before each inner quote, so ab"c
        /// becomes "ab\"c". Null is treated as empty and becomes "".
        /// </summary>
        private static string QuoteArg(string value)
        {
            return "\"" + (value ?? "").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Unpacks the backup if needed, then runs gbak.exe, waits for it to exit and reports the
        /// result by exit code. Any exception is shown as a message, and finally always cleans up
        /// and closes the form.
        /// </summary>
        private void _Restore()
        {
            string TempName = "";


            try
            {
               
                // Only compressed sources need the size display. A .fbk is read where it is.
                if (!System.IO.Path.GetExtension(lblBackUp.Text).Equals(".fbk"))
                { 
                    StartTimer();
                }


                // Windows are driven from the dialog's own thread, not from this worker.
                Invoke((MethodInvoker)delegate
                {
                    // Disabling the form keeps the options from being changed while the restore
                    // runs.
                    this.Text = "Разпъвам " + lblBackUp.Text;
                    this.Enabled = false;
                });

                FileInfo fiBackup = new FileInfo(lblBackUp.Text);

                switch (fiBackup.Extension)
                {
                    case ".zip":
                        {
                            // The zip is expanded in full into the temp directory, and TempName is
                            // the path where the code expects the .fbk. For example, db.zip with
                            // temp C:\temp\ gives C:\temp\db.fbk. Replace changes every ".zip" in
                            // the name, not only the extension.
                            TempName = Path.Combine(txtTemp.Text, fiBackup.Name.Replace(".zip", ".fbk"));
                            fiTempFile = new FileInfo(TempName);
                            KellermanSoftware.SharpZipWrapper.ZipHelper MP = new KellermanSoftware.SharpZipWrapper.ZipHelper();
                            MP.ExtractFilesFromZip(fiBackup.FullName, txtTemp.Text, "");
                            break;
                        }
                    case ".lzma":
                        {
                            TempName = Path.Combine(txtTemp.Text, fiBackup.Name.Replace(".lzma", ".fbk"));
                            // Decompresses straight to TempName and reports progress through
                            // LZMAP.
                            lannoLio.FileCompression.DecompressFile(fiBackup.FullName, TempName, LZMAP);
                            break;
                        }
                    case ".fbk":
                        {
                            // The original file is used in place, and the cleanup in finally skips
                            // .fbk sources, so it is never deleted.
                            TempName = fiBackup.FullName;
                            break;
                        }
                    default:
                        {
                            // After returning here, finally still runs: the deletes inside its
                            // swallowed try are attempted and the form closes.
                            Invoke((MethodInvoker)delegate { MessageBox.Show(this, "Невалидно разширение", "Невъзможна грешка", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); });
                            return;
                        }
                  
                }

                // Stops the progress display once unpacking is done, before gbak starts.
                StopTimer();
                
                // -r restores and -v gives verbose output. User and password go through QuoteArg
                // so spaces or quotes stay within one argument.
                string GBAK_Args = "-r -v -user " + QuoteArg(txtFB_User.Text) + " -password " + QuoteArg(txtFB_Pass.Text);

                if (rbReplace.Checked)
                {
                    // -rep overwrites an existing database and -c creates a new one. btnStart_Click
                    // has already asked for confirmation when Replace is chosen.
                    GBAK_Args += " -rep";
                }
                else
                {
                    GBAK_Args += " -c";
                }

                // Each checked option appends one gbak switch: indexes give -i, shadows -k,
                // validity -n, one-at-a-time -o and use-all-space -use_.
                if (cbDeactivateIndexes.Checked)
                {
                    GBAK_Args += " -i";
                }
                if (cbNoShadows.Checked)
                {
                    GBAK_Args += " -k";
                }
                if (cbNoValidity.Checked)
                {
                    GBAK_Args += " -n";
                }
                if (cbOneAtATime.Checked)
                {
                    GBAK_Args += " -o";
                }
                if (cbUseAllSpace.Checked)
                {
                    GBAK_Args += " -use_";
                }
                GBAK_Args += " -p " + QuoteArg(cbPageSize.Text) + " \"" + TempName + "\" " + txtFB_Host.Text + ":\"" + txtFB_Path.Text + "\"";

                ProcessStartInfo PSI = new ProcessStartInfo(GbakPos , GBAK_Args);
                PSI.CreateNoWindow = true;

                PSI.ErrorDialog = false;

                // The window style is set to Hidden only when cbHideGbak is checked.
                if (cbHideGbak.Checked)
                    PSI.WindowStyle = ProcessWindowStyle.Hidden;

                Process G = Process.Start(PSI);

                // Blocks only this worker thread, so the dialog keeps responding while gbak runs.
                G.WaitForExit();

                // A non-zero exit code from gbak is reported as a failed restore.
                if (G.ExitCode != 0)
                    Invoke((MethodInvoker)delegate { MessageBox.Show(this, "Разпъването не беше успешно!", "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Error); });
                else
                    Invoke((MethodInvoker)delegate { MessageBox.Show(this, "Разпъването приключи", "Готово", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); });
            }
            catch (Exception EX)
            {
                // Shows the full exception text, including the stack trace, for any failure in
                // unpacking or starting gbak.
                Invoke((MethodInvoker)delegate { MessageBox.Show(this, EX.ToString(), "Необработена грешка", MessageBoxButtons.OK, MessageBoxIcon.Error); });
            }
            finally
            {
                try
                {
                  
                       
                        // Deletes the unpacked .fbk for compressed sources. For .zip it also
                        // deletes a .log file with the same base name in the temp directory.
                        // Errors are swallowed so the form still closes.
                        if (!Path.GetExtension(lblBackUp.Text).Equals(".fbk"))
                        {   
                            System.IO.File.Delete(TempName);
                        }
                        if (Path.GetExtension(lblBackUp.Text).Equals(".zip"))
                        {
                            System.IO.File.Delete(Path.ChangeExtension(TempName, ".log"));
                        }
                     
                }
                catch { }

                // Close runs in finally, so the dialog closes after both success and failure.
                // Mono does not close a disabled form.
                Invoke((MethodInvoker)delegate
                {
                    Enabled = true;
                    Close();
                });
            }
        }

        /// <summary>
        /// Follows the same unpack, cleanup and close steps as _Restore, but restores through
        /// FbRestore on an embedded server. There is no exit code here: success means Execute
        /// returned without throwing.
        /// </summary>
        private void _RestoreInternal()
        {
            string TempName = "";
            try
            {
                if (!Path.GetExtension(lblBackUp.Text).Equals(".fbk"))
                {
                    StartTimer();
                }
                // Windows are driven from the dialog's own thread, not from this worker.
                Invoke((MethodInvoker)delegate
                {
                    this.Text = "Разпъвам " + lblBackUp.Text;
                    this.Enabled = false;
                });

                FileInfo fiBackup = new FileInfo(lblBackUp.Text);

                switch (fiBackup.Extension)
                {
                    case ".zip":
                        {
                            TempName = Path.Combine(txtTemp.Text, fiBackup.Name.Replace(".zip", ".fbk"));
                            fiTempFile = new FileInfo(TempName);
                            KellermanSoftware.SharpZipWrapper.ZipHelper MP = new KellermanSoftware.SharpZipWrapper.ZipHelper();
                            MP.ExtractFilesFromZip(fiBackup.FullName, txtTemp.Text, "");
                            break;
                        }
                    case ".lzma":
                        {
                            TempName = Path.Combine(txtTemp.Text, fiBackup.Name.Replace(".lzma", ".fbk"));
                            lannoLio.FileCompression.DecompressFile(fiBackup.FullName, TempName, LZMAP);
                            break;
                        }
                    case ".fbk":
                        {
                            TempName = fiBackup.FullName;
                            break;
                        }
                    default:
                        {
                            Invoke((MethodInvoker)delegate { MessageBox.Show(this, "Невалидно разширение", "Невъзможна грешка", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); });
                            return;
                        }

                }

                StopTimer();




                FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder csb = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();
                csb.Database = txtFB_Path.Text;
                csb.DataSource = txtFB_Host.Text;
                csb.UserID = txtFB_User.Text;
                csb.Password = txtFB_Pass.Text;
                // Loads the embedded server library from the directory of the running executable.
                csb.ClientLibrary = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "fbembed.dll");
                csb.ServerType = FirebirdSql.Data.FirebirdClient.FbServerType.Embedded;

                FirebirdSql.Data.Services.FbRestore _restoreService = new FirebirdSql.Data.Services.FbRestore();
                _restoreService.BackupFiles.Add(new FirebirdSql.Data.Services.FbBackupFile(TempName, 2048));
                _restoreService.ConnectionString = csb.ConnectionString;
                // The page-size combo is editable, so text that is not a number makes int.Parse
                // throw. The catch below reports it.
                _restoreService.PageSize = int.Parse(cbPageSize.Text);
               

                // Create New maps to Create and anything else to Replace. The optional flags below
                // are OR-ed onto this base value.
                _restoreService.Options = rbCreateNew.Checked ? FirebirdSql.Data.Services.FbRestoreFlags.Create : FirebirdSql.Data.Services.FbRestoreFlags.Replace;

                if (cbNoShadows.Checked)
                {
                    _restoreService.Options |= FirebirdSql.Data.Services.FbRestoreFlags.NoShadow;
                }
                if (cbNoValidity.Checked)
                {
                    _restoreService.Options |= FirebirdSql.Data.Services.FbRestoreFlags.NoValidity;
                }
                if (cbOneAtATime.Checked)
                {
                    _restoreService.Options |= FirebirdSql.Data.Services.FbRestoreFlags.IndividualCommit;
                }
                if (cbUseAllSpace.Checked)
                {
                    _restoreService.Options |= FirebirdSql.Data.Services.FbRestoreFlags.UseAllSpace;
                }
                if (cbDeactivateIndexes.Checked)
                {
                    _restoreService.Options |= FirebirdSql.Data.Services.FbRestoreFlags.DeactivateIndexes;
                }

                _restoreService.Verbose = false;
                _restoreService.PageBuffers = 2048;
                // Releases the client's pooled connections held by this process before the restore
                // starts.
                FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
                _restoreService.Execute();

              


              

                
                Invoke((MethodInvoker)delegate { MessageBox.Show(this, "Разпъването приключи", "Готово", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); });
            }
            catch (Exception EX)
            {
                Invoke((MethodInvoker)delegate { MessageBox.Show(this, EX.ToString(), "Необработена грешка", MessageBoxButtons.OK, MessageBoxIcon.Error); });
            }
            finally
            {
                try
                {


                    if (!Path.GetExtension(lblBackUp.Text).Equals(".fbk"))
                    {
                        System.IO.File.Delete(TempName);
                    }
                    if (Path.GetExtension(lblBackUp.Text).Equals(".zip"))
                    {
                        System.IO.File.Delete(Path.ChangeExtension(TempName, ".log"));
                    }

                }
                catch { }

                Invoke((MethodInvoker)delegate
                {
                    Enabled = true;
                    Close();
                });
            }
        }

        /// <summary>
        /// Fills the connection fields from a saved configuration the user picks. The cells are
        /// read by position: host, user, encrypted password, then database path.
        /// </summary>
        private void btnGiveMeList_Click(object sender, EventArgs e)
        {
            GbakBackupInfoSelect GBIS = new GbakBackupInfoSelect();
            if (GBIS.ShowDialog() == DialogResult.Cancel) return;

            DataGridViewRow Current = GBIS.dgvBackUpInfos.SelectedRows[0];
            txtFB_Host.Text = (string)Current.Cells[0].Value;
            txtFB_User.Text = (string)Current.Cells[1].Value;
            txtFB_Pass.Text = lannoLio.Security.DecryptStr((string)Current.Cells[2].Value, "ENCRYPTION_KEY_PLACEHOLDER");
            txtFB_Path.Text = (string)Current.Cells[3].Value;
        }

        /// <summary>
        /// Fires every 500 ms while running. For .lzma it shows the decompressor's output byte
        /// count. Otherwise it re-reads fiTempFile, because FileInfo caches its state until
        /// Refresh, and shows the length once the file exists.
        /// </summary>
        private void tmr1_Tick(object sender, EventArgs e)
        {
            if (Path.GetExtension(lblBackUp.Text).Equals(".lzma"))
            {
                txtTempFileSize.Text = lannoLio.Formats.AbsSize(LZMAP.OutBytes);
                return;
            }

            if (fiTempFile == null) return;
            fiTempFile.Refresh();

            if (fiTempFile.Exists)
            {
                txtTempFileSize.Text = lannoLio.Formats.AbsSize(fiTempFile.Length);
            }
            
        }

        delegate void TimerDelegate();
        /// <summary>
        /// A Forms timer must be started on the UI thread, so a call from a worker re-invokes this
        /// method there and returns. The method also reveals the progress group box.
        /// </summary>
        private void StartTimer()
        {
            if (this.InvokeRequired)
            {
                TimerDelegate TD = new TimerDelegate(StartTimer);
                this.Invoke(TD);
                return;
            }

            tmr1.Start();
            gbTempFile.Visible = true;
        }

        /// <summary>
        /// Marshals to the UI thread the same way as StartTimer. The progress box stays visible
        /// after the timer stops.
        /// </summary>
        private void StopTimer()
        {
            if (this.InvokeRequired)
            {
                TimerDelegate TD = new TimerDelegate(StopTimer);
                this.Invoke(TD);
                return;
            }

            if (tmr1.Enabled)
                tmr1.Stop();
        }

        /// <summary>
        /// The embedded route uses fixed local credentials, and gbak visibility and saved
        /// configurations do not apply to it. Unchecking re-enables the fields but keeps the fixed
        /// values until they are edited.
        /// </summary>
        private void cbInternal_CheckedChanged(object sender, EventArgs e)
        {
            if (cbInternal.Checked)
            {
                txtFB_Host.Enabled = false ;
                txtFB_Host.Text = "127.0.0.1";

                cbHideGbak.Enabled = false;

                txtFB_User.Enabled = false;
                txtFB_User.Text = "SYSDBA";

                txtFB_Pass.Enabled = false;
                txtFB_Pass.Text = "masterkey";

                btnGiveMeList.Enabled = false;
            }
            else
            {
                txtFB_Host.Enabled = true;
                txtFB_Pass.Enabled = true;
                txtFB_User.Enabled = true;
                cbHideGbak.Enabled = true;
                btnGiveMeList.Enabled = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the container that owns toolTip1 and tmr1, then disposes the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and its defaults: Replace selected, no-shadows checked, page size 4096
        /// and a 500 ms timer. It also wires the Load, Click, CheckedChanged and Tick handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Restore));
            this.label1 = new System.Windows.Forms.Label();
            this.lblBackUp = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTemp = new System.Windows.Forms.TextBox();
            this.btnOFD = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbInternal = new System.Windows.Forms.CheckBox();
            this.btnGiveMeList = new System.Windows.Forms.Button();
            this.cbHideGbak = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtFB_Pass = new System.Windows.Forms.TextBox();
            this.txtFB_User = new System.Windows.Forms.TextBox();
            this.txtFB_Path = new System.Windows.Forms.TextBox();
            this.txtFB_Host = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbPageSize = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbUseAllSpace = new System.Windows.Forms.CheckBox();
            this.cbOneAtATime = new System.Windows.Forms.CheckBox();
            this.cbNoValidity = new System.Windows.Forms.CheckBox();
            this.cbNoShadows = new System.Windows.Forms.CheckBox();
            this.cbDeactivateIndexes = new System.Windows.Forms.CheckBox();
            this.rbReplace = new System.Windows.Forms.RadioButton();
            this.rbCreateNew = new System.Windows.Forms.RadioButton();
            this.btnStart = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbTempFile = new System.Windows.Forms.GroupBox();
            this.txtTempFileSize = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tmr1 = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbTempFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Архив";
            // 
            // lblBackUp
            // 
            this.lblBackUp.AutoSize = true;
            this.lblBackUp.Location = new System.Drawing.Point(55, 9);
            this.lblBackUp.Name = "lblBackUp";
            this.lblBackUp.Size = new System.Drawing.Size(0, 13);
            this.lblBackUp.TabIndex = 1;
            this.toolTip1.SetToolTip(this.lblBackUp, "Файлът, който да бъде разпънат");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Временна директория";
            // 
            // txtTemp
            // 
            this.txtTemp.Location = new System.Drawing.Point(135, 29);
            this.txtTemp.Name = "txtTemp";
            this.txtTemp.ReadOnly = true;
            this.txtTemp.Size = new System.Drawing.Size(345, 20);
            this.txtTemp.TabIndex = 3;
            this.toolTip1.SetToolTip(this.txtTemp, "Директория, която да съдържа междинните файлове при архивиране");
            // 
            // btnOFD
            // 
            this.btnOFD.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFD.Location = new System.Drawing.Point(486, 29);
            this.btnOFD.Name = "btnOFD";
            this.btnOFD.Size = new System.Drawing.Size(32, 20);
            this.btnOFD.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnOFD, "Изважда диалог за избор на файл");
            this.btnOFD.UseVisualStyleBackColor = true;
            this.btnOFD.Click += new System.EventHandler(this.btnOFD_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbInternal);
            this.groupBox1.Controls.Add(this.btnGiveMeList);
            this.groupBox1.Controls.Add(this.cbHideGbak);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtFB_Pass);
            this.groupBox1.Controls.Add(this.txtFB_User);
            this.groupBox1.Controls.Add(this.txtFB_Path);
            this.groupBox1.Controls.Add(this.txtFB_Host);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(12, 55);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(291, 149);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Firebird";
            // 
            // cbInternal
            // 
            this.cbInternal.AutoSize = true;
            this.cbInternal.Location = new System.Drawing.Point(5, 124);
            this.cbInternal.Name = "cbInternal";
            this.cbInternal.Size = new System.Drawing.Size(77, 17);
            this.cbInternal.TabIndex = 10;
            this.cbInternal.Text = "Вътрешно";
            this.cbInternal.UseVisualStyleBackColor = true;
            this.cbInternal.CheckedChanged += new System.EventHandler(this.cbInternal_CheckedChanged);
            // 
            // btnGiveMeList
            // 
            this.btnGiveMeList.Image = global::Insanity.Properties.Resources.ico_alpha_Lens_24x24;
            this.btnGiveMeList.Location = new System.Drawing.Point(249, 17);
            this.btnGiveMeList.Name = "btnGiveMeList";
            this.btnGiveMeList.Size = new System.Drawing.Size(39, 42);
            this.btnGiveMeList.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnGiveMeList, "Показва списък с валидните конфигурации за Gbak");
            this.btnGiveMeList.UseVisualStyleBackColor = true;
            this.btnGiveMeList.Click += new System.EventHandler(this.btnGiveMeList_Click);
            // 
            // cbHideGbak
            // 
            this.cbHideGbak.AutoSize = true;
            this.cbHideGbak.Location = new System.Drawing.Point(91, 124);
            this.cbHideGbak.Name = "cbHideGbak";
            this.cbHideGbak.Size = new System.Drawing.Size(194, 17);
            this.cbHideGbak.TabIndex = 8;
            this.cbHideGbak.Text = "&Скриване изпълнението на Gbak";
            this.cbHideGbak.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 101);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(30, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "&Pass";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "&User";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(27, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "&Път";
            // 
            // txtFB_Pass
            // 
            this.txtFB_Pass.Location = new System.Drawing.Point(46, 98);
            this.txtFB_Pass.Name = "txtFB_Pass";
            this.txtFB_Pass.PasswordChar = '*';
            this.txtFB_Pass.Size = new System.Drawing.Size(197, 20);
            this.txtFB_Pass.TabIndex = 4;
            this.toolTip1.SetToolTip(this.txtFB_Pass, "Парола за Firebird сървърът");
            // 
            // txtFB_User
            // 
            this.txtFB_User.Location = new System.Drawing.Point(46, 71);
            this.txtFB_User.Name = "txtFB_User";
            this.txtFB_User.Size = new System.Drawing.Size(197, 20);
            this.txtFB_User.TabIndex = 3;
            this.toolTip1.SetToolTip(this.txtFB_User, "Потребител за Firebird сървърът");
            // 
            // txtFB_Path
            // 
            this.txtFB_Path.Location = new System.Drawing.Point(46, 44);
            this.txtFB_Path.Name = "txtFB_Path";
            this.txtFB_Path.Size = new System.Drawing.Size(197, 20);
            this.txtFB_Path.TabIndex = 2;
            this.toolTip1.SetToolTip(this.txtFB_Path, "Път/синоним на базата. Изписва се във формата за съответната операционна система" +
                    "");
            // 
            // txtFB_Host
            // 
            this.txtFB_Host.Location = new System.Drawing.Point(46, 17);
            this.txtFB_Host.Name = "txtFB_Host";
            this.txtFB_Host.Size = new System.Drawing.Size(197, 20);
            this.txtFB_Host.TabIndex = 1;
            this.txtFB_Host.Text = "127.0.0.1";
            this.toolTip1.SetToolTip(this.txtFB_Host, "Адрес на Firebird сървърът");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "&Хост";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbPageSize);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.cbUseAllSpace);
            this.groupBox2.Controls.Add(this.cbOneAtATime);
            this.groupBox2.Controls.Add(this.cbNoValidity);
            this.groupBox2.Controls.Add(this.cbNoShadows);
            this.groupBox2.Controls.Add(this.cbDeactivateIndexes);
            this.groupBox2.Controls.Add(this.rbReplace);
            this.groupBox2.Controls.Add(this.rbCreateNew);
            this.groupBox2.Location = new System.Drawing.Point(309, 55);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(207, 200);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Опции";
            // 
            // cbPageSize
            // 
            this.cbPageSize.FormattingEnabled = true;
            this.cbPageSize.Items.AddRange(new object[] {
            "2048",
            "4096",
            "8192"});
            this.cbPageSize.Location = new System.Drawing.Point(143, 173);
            this.cbPageSize.Name = "cbPageSize";
            this.cbPageSize.Size = new System.Drawing.Size(57, 21);
            this.cbPageSize.TabIndex = 8;
            this.cbPageSize.Text = "4096";
            this.toolTip1.SetToolTip(this.cbPageSize, "Размер на страниците, които се алокират при запълване на текущите. По-големи стр" +
                    "аници водят до по-слаба дефрагментация.");
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 176);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(122, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Размер на страницата";
            // 
            // cbUseAllSpace
            // 
            this.cbUseAllSpace.AutoSize = true;
            this.cbUseAllSpace.Location = new System.Drawing.Point(6, 155);
            this.cbUseAllSpace.Name = "cbUseAllSpace";
            this.cbUseAllSpace.Size = new System.Drawing.Size(112, 17);
            this.cbUseAllSpace.TabIndex = 6;
            this.cbUseAllSpace.Text = "Запълни до кра&й";
            this.toolTip1.SetToolTip(this.cbUseAllSpace, "При стандартно разпъване се оставя известен % празно място с цел бързодействие." +
                    " Ако базата няма да бъде използвана вече, това место би могло да се икономиса");
            this.cbUseAllSpace.UseVisualStyleBackColor = true;
            // 
            // cbOneAtATime
            // 
            this.cbOneAtATime.AutoSize = true;
            this.cbOneAtATime.Location = new System.Drawing.Point(6, 132);
            this.cbOneAtATime.Name = "cbOneAtATime";
            this.cbOneAtATime.Size = new System.Drawing.Size(128, 17);
            this.cbOneAtATime.TabIndex = 5;
            this.cbOneAtATime.Text = "Т&аблица по таблица";
            this.toolTip1.SetToolTip(this.cbOneAtATime, "Извършва разпъването на архивът като изпълнява транзакцията след всяка таблица " +
                    "(позволява разпъване на целите таблици от проблемен архив)");
            this.cbOneAtATime.UseVisualStyleBackColor = true;
            // 
            // cbNoValidity
            // 
            this.cbNoValidity.AutoSize = true;
            this.cbNoValidity.Location = new System.Drawing.Point(6, 109);
            this.cbNoValidity.Name = "cbNoValidity";
            this.cbNoValidity.Size = new System.Drawing.Size(167, 17);
            this.cbNoValidity.TabIndex = 4;
            this.cbNoValidity.Text = "Б&ез проверки за валидност";
            this.toolTip1.SetToolTip(this.cbNoValidity, "Не извършва проверки за валидност (цялост) на разпънатата база");
            this.cbNoValidity.UseVisualStyleBackColor = true;
            // 
            // cbNoShadows
            // 
            this.cbNoShadows.AutoSize = true;
            this.cbNoShadows.Checked = true;
            this.cbNoShadows.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbNoShadows.Location = new System.Drawing.Point(6, 86);
            this.cbNoShadows.Name = "cbNoShadows";
            this.cbNoShadows.Size = new System.Drawing.Size(88, 17);
            this.cbNoShadows.TabIndex = 3;
            this.cbNoShadows.Text = "Без \"&сенки\"";
            this.cbNoShadows.UseVisualStyleBackColor = true;
            // 
            // cbDeactivateIndexes
            // 
            this.cbDeactivateIndexes.AutoSize = true;
            this.cbDeactivateIndexes.Location = new System.Drawing.Point(6, 63);
            this.cbDeactivateIndexes.Name = "cbDeactivateIndexes";
            this.cbDeactivateIndexes.Size = new System.Drawing.Size(150, 17);
            this.cbDeactivateIndexes.TabIndex = 2;
            this.cbDeactivateIndexes.Text = "&Деактивирай индексите";
            this.toolTip1.SetToolTip(this.cbDeactivateIndexes, "Извършва разпъването без да активира индексите (при проблемен архив)");
            this.cbDeactivateIndexes.UseVisualStyleBackColor = true;
            // 
            // rbReplace
            // 
            this.rbReplace.AutoSize = true;
            this.rbReplace.Checked = true;
            this.rbReplace.Location = new System.Drawing.Point(6, 40);
            this.rbReplace.Name = "rbReplace";
            this.rbReplace.Size = new System.Drawing.Size(144, 17);
            this.rbReplace.TabIndex = 1;
            this.rbReplace.TabStop = true;
            this.rbReplace.Text = "Замени съ&ществуваща";
            this.toolTip1.SetToolTip(this.rbReplace, "Позволява записването върху вече съществуваща база");
            this.rbReplace.UseVisualStyleBackColor = true;
            // 
            // rbCreateNew
            // 
            this.rbCreateNew.AutoSize = true;
            this.rbCreateNew.Location = new System.Drawing.Point(6, 17);
            this.rbCreateNew.Name = "rbCreateNew";
            this.rbCreateNew.Size = new System.Drawing.Size(90, 17);
            this.rbCreateNew.TabIndex = 0;
            this.rbCreateNew.Text = "С&ъздай нова";
            this.toolTip1.SetToolTip(this.rbCreateNew, "Изисква изрично създаване на нова база. Ако файлът съществува, изпълнението на" +
                    " gbak.exe приключва");
            this.rbCreateNew.UseVisualStyleBackColor = true;
            // 
            // btnStart
            // 
            this.btnStart.Image = global::Insanity.Properties.Resources.OrangeArrow_16x16;
            this.btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStart.Location = new System.Drawing.Point(230, 232);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(73, 23);
            this.btnStart.TabIndex = 7;
            this.btnStart.Text = "&Започни";
            this.btnStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnStart, "Започва разпъването");
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // gbTempFile
            // 
            this.gbTempFile.Controls.Add(this.txtTempFileSize);
            this.gbTempFile.Controls.Add(this.label8);
            this.gbTempFile.Location = new System.Drawing.Point(12, 210);
            this.gbTempFile.Name = "gbTempFile";
            this.gbTempFile.Size = new System.Drawing.Size(212, 45);
            this.gbTempFile.TabIndex = 8;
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
            this.label8.Size = new System.Drawing.Size(82, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Размер на .fbk";
            // 
            // tmr1
            // 
            this.tmr1.Interval = 500;
            this.tmr1.Tick += new System.EventHandler(this.tmr1_Tick);
            // 
            // Restore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 267);
            this.Controls.Add(this.gbTempFile);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOFD);
            this.Controls.Add(this.txtTemp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblBackUp);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(538, 301);
            this.MinimumSize = new System.Drawing.Size(538, 301);
            this.Name = "Restore";
            this.ShowInTaskbar = false;
            this.Text = "Разпъване";
            this.Load += new System.EventHandler(this.Restore_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbTempFile.ResumeLayout(false);
            this.gbTempFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
