/*
 * Shows a dialog that uploads one file over FTP, either as it is or after recompressing it as ZIP
 * or LZMA. Both constructors put the file path into lblFile, which the upload handler later reads
 * back as its source. The Load handler fills the FTP and temp-folder fields from the registry. The
 * three radio handlers keep the dependent controls enabled to match the chosen mode. The upload
 * handler unpacks .zip or .lzma input into the temp folder, recompresses it, uploads the new file,
 * clears matching temp files and closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace Insanity
{
    public class UploadFTP : Form
    {
        #region Windows Form Designer generated code

        

        //Required designer variable.
        private System.ComponentModel.IContainer components;

        private Label label1;
        private Label lblFile;
        private GroupBox gbFTP;
        private TextBox txtFTP_MirrorPass;
        private TextBox txtFTP_MirrorUser;
        private Label label24;
        private Label label23;
        private TextBox txtFTP_MirrorPath;
        private Label label7;
        private GroupBox gbRecompression;
        private RadioButton rbNC;
        private RadioButton rbLZMA;
        private RadioButton rbZIP;
        private Label label3;
        private NumericUpDown nudZip;
        private GroupBox gbLZMA;
        private DomainUpDown dudLZMA_MF;
        private Label label5;
        private NumericUpDown nudLZMA_D;
        private Label label4;
        private NumericUpDown nudLZMA_PB;
        private Label label30;
        private NumericUpDown nudLZMA_LPB;
        private Label label29;
        private NumericUpDown nudLZMA_LCB;
        private Label label28;
        private NumericUpDown nudLZMA_FB;
        private Label label27;
        private NumericUpDown nudLZMA_CM;
        private Label label19;
        private Label label2;
        private TextBox txtTempDir;
        private ToolTip toolTip1;
        private Button btnFBD;
        private Button btnExit;
        private Button btnUpload;

        /// <summary>
        /// Leaves the designer state alone, where LZMA is checked, so recompression is on by
        /// default.
        /// </summary>
        public UploadFTP(string file)
        {
            InitializeComponent();
            lblFile.Text = file;
        }

        /// <summary>
        /// Checking rbNC fires rbNC_CheckedChanged and also rbLZMA_CheckedChanged for the radio it
        /// unchecks, so the temp box and LZMA options are disabled by those handlers too. The
        /// explicit Enabled lines then settle the final state.
        /// </summary>
        public UploadFTP(string file, bool EnableRecompression)
        {
            InitializeComponent();
            lblFile.Text = file;
            if (EnableRecompression)
            {
                gbRecompression.Enabled = true;
                gbLZMA.Enabled = true;
                btnFBD.Enabled = true;
            }
            else
            {
                rbNC.Checked = true;
                gbRecompression.Enabled = false;
                gbLZMA.Enabled = false;
                btnFBD.Enabled = false;
            }
            
        }

        /// <summary>
        /// The temp folder is used only when recompressing, so its box and browse button follow the
        /// opposite of rbNC.
        /// </summary>
        private void rbNC_CheckedChanged(object sender, EventArgs e)
        {
            txtTempDir.Enabled = !rbNC.Checked;
            btnFBD.Enabled = !rbNC.Checked;
        }

        /// <summary>
        /// The level spinner, ranging from 1 to 9, feeds only the ZIP branch of btnUpload_Click.
        /// </summary>
        private void rbZIP_CheckedChanged(object sender, EventArgs e)
        {
            nudZip.Enabled = rbZIP.Checked;
        }

        /// <summary>
        /// These option spinners feed only the LZMA branch of btnUpload_Click.
        /// </summary>
        private void rbLZMA_CheckedChanged(object sender, EventArgs e)
        {
            gbLZMA.Enabled = rbLZMA.Checked;
        }

        private void UploadFTP_Load(object sender, EventArgs e)
        {
            // When this program-wide flag is set, the password is shown unmasked and the temp path
            // can be typed. Otherwise the path can be set only through btnFBD.
            if (Program.MasterOfDisasterHasStartedInsanity)
            {
                txtFTP_MirrorPass.PasswordChar = '\0';
                txtTempDir.ReadOnly = false;
            }

            // The key is only read. Without it the dialog keeps its own defaults.
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("software\\callaren\\Insanity", false);
            if (key == null)
                return;
            // TempDir has no default, so a missing value becomes null, which a TextBox shows as
            // empty.
            txtTempDir.Text = (string)key.GetValue("TempDir");
            txtFTP_MirrorPath.Text = (string)key.GetValue("FTP_Path", "");
            txtFTP_MirrorUser.Text = (string)key.GetValue("FTP_User", "");
            // The stored password is run through DecryptStr with a fixed key string before it is
            // shown.
            txtFTP_MirrorPass.Text = lannoLio.Security.DecryptStr((string)key.GetValue("FTP_Pass", ""), "ENCRYPTION_KEY_PLACEHOLDER");
            key.Close();
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnUpload_Click(object sender, System.EventArgs e)
        {
            this.Enabled = false;
            // FilePath starts as the chosen file. So a source that is neither .zip nor .lzma is
            // recompressed directly from where it lies.
            FileInfo FI = new FileInfo(lblFile.Text), FI2;
            KellermanSoftware.SharpZipWrapper.ZipHelper ZIP = new KellermanSoftware.SharpZipWrapper.ZipHelper();
            string FilePath = lblFile.Text, NewFileName = "";
            try
            {
                if (rbNC.Checked)
                {
                    // The file is uploaded unchanged. Close is called again in finally, with no
                    // further effect.
                    lannoLio.FileTools.UploadViaFtp(txtFTP_MirrorPath.Text, txtFTP_MirrorUser.Text, txtFTP_MirrorPass.Text, ref FI, 0, true);
                    this.Close();
                }
                else
                {
                    switch (FI.Extension)
                    {
                        case ".zip":
                            ZIP.ExtractFilesFromZip(FI.FullName, txtTempDir.Text, "");
                            // For C:\b\data.zip, the temp folder is searched for data.* and the
                            // first .fbk or .nbk found becomes the source. If none is found, the
                            // archive itself gets recompressed.
                            foreach (string tmpFile in Directory.GetFiles(txtTempDir.Text, FI.Name.Replace(FI.Extension, ".*")))
                            {
                                if (tmpFile.EndsWith(".fbk") || tmpFile.EndsWith(".nbk"))
                                {
                                    FilePath = tmpFile;
                                    break;
                                }
                            }
                            break;
                        case ".lzma":
                            // With TempDir C:\tmp\ and data.lzma, this yields C:\tmp\data.tmp.
                            // That relies on the trailing separator that btnFBD adds.
                            FilePath = txtTempDir.Text + FI.Name.Replace(".lzma", ".tmp");
                            lannoLio.FileCompression.DecompressFile(lblFile.Text, FilePath, null);
                            break;
                    }
                    FI2 = new FileInfo(FilePath);
                    if (rbZIP.Checked)
                    {
                        // With ZIP chosen, data.lzma becomes C:\tmp\data.zip at the level set in
                        // nudZip.
                        NewFileName = txtTempDir.Text + FI.Name.Replace(FI.Extension, ".zip");
                        ZIP.AddFilesToZip(NewFileName, FI2.DirectoryName, FI2.Name, false, "", (int)nudZip.Value);
                    }
                    else
                    {
                        NewFileName = txtTempDir.Text + FI.Name.Replace(FI.Extension, ".lzma");
                        // Each spinner value is cast to int, and the match-finder name is passed
                        // as the text shown in dudLZMA_MF.
                        lannoLio.FileCompression.CompressFile(FI2.FullName, NewFileName, (int)nudLZMA_D.Value, (int)nudLZMA_PB.Value, (int)nudLZMA_LCB.Value, (int)nudLZMA_LPB.Value, (int)nudLZMA_CM.Value, (int)nudLZMA_FB.Value, dudLZMA_MF.Text, null);
                    }
                    // The intermediate file goes once the recompressed copy exists; NewFileName is
                    // built from the original archive name, so FI2 must be replaced before the
                    // upload.
                    // Only a file unpacked into the temp folder goes, never the user's own backup.
                    if (FilePath != lblFile.Text)
                        FI2.Delete();
                    FI2 = new FileInfo(NewFileName);
                    // Uploads the recompressed file with the same trailing arguments as the
                    // unchanged-upload path.
                    lannoLio.FileTools.UploadViaFtp(txtFTP_MirrorPath.Text, txtFTP_MirrorUser.Text, txtFTP_MirrorPass.Text, ref FI2, 0, true);
                }
            }
            catch (Exception ex)
            {
                // Any failure, in unpacking, compressing or uploading, is shown as the full
                // exception text. The cleanup in finally still runs.
                MessageBox.Show(this, ex.ToString(), "Необработена грешка", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // After a recompression, deletes every file in the temp folder whose name matches
                // the source archive's base name with any extension, so the extracted or
                // decompressed file and the recompressed archive are both removed, and a
                // same-named unrelated file there would be too, but never the user's own file.
                // Each delete swallows its own error so one locked file does not stop the rest.
                if (!rbNC.Checked)
                    foreach (string tmpFile in Directory.GetFiles(txtTempDir.Text, FI.Name.Replace(FI.Extension, ".*")))
                        if (Path.GetFullPath(tmpFile) != FI.FullName)
                            try { File.Delete(tmpFile); }
                            catch { }
                // The form is re-enabled and then closed, so the dialog ends after every attempt,
                // whether it succeeded or failed.
                this.Enabled = true;
                this.Close();
            }
        }

        private void btnFBD_Click(object sender, System.EventArgs e)
        {
            string folder = lannoLio.UserInputDialog.GetFolder(true);
            // A cancelled or empty choice keeps the current temp folder.
            if (string.IsNullOrEmpty(folder))
            return;
            // Temp paths are joined by plain concatenation, so the folder keeps its separator.
            txtTempDir.Text = folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Disposes the designer container, which holds toolTip1, before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the ranges the upload handler relies on: ZIP level 1 to 9, dictionary 0 to 30
        /// starting at 23, and fast bytes 5 to 273 starting at 128. It also makes the temp box
        /// read-only and masks the password.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadFTP));
            this.label1 = new System.Windows.Forms.Label();
            this.lblFile = new System.Windows.Forms.Label();
            this.gbFTP = new System.Windows.Forms.GroupBox();
            this.txtFTP_MirrorPass = new System.Windows.Forms.TextBox();
            this.txtFTP_MirrorUser = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.txtFTP_MirrorPath = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.gbRecompression = new System.Windows.Forms.GroupBox();
            this.rbNC = new System.Windows.Forms.RadioButton();
            this.rbLZMA = new System.Windows.Forms.RadioButton();
            this.rbZIP = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.nudZip = new System.Windows.Forms.NumericUpDown();
            this.gbLZMA = new System.Windows.Forms.GroupBox();
            this.dudLZMA_MF = new System.Windows.Forms.DomainUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudLZMA_D = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudLZMA_PB = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.nudLZMA_LPB = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.nudLZMA_LCB = new System.Windows.Forms.NumericUpDown();
            this.label28 = new System.Windows.Forms.Label();
            this.nudLZMA_FB = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.nudLZMA_CM = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTempDir = new System.Windows.Forms.TextBox();
            this.btnFBD = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbFTP.SuspendLayout();
            this.gbRecompression.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZip)).BeginInit();
            this.gbLZMA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_PB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LCB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_FB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_CM)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Файл";
            // 
            // lblFile
            // 
            this.lblFile.Location = new System.Drawing.Point(62, 9);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(375, 13);
            this.lblFile.TabIndex = 1;
            // 
            // gbFTP
            // 
            this.gbFTP.Controls.Add(this.txtFTP_MirrorPass);
            this.gbFTP.Controls.Add(this.txtFTP_MirrorUser);
            this.gbFTP.Controls.Add(this.label24);
            this.gbFTP.Controls.Add(this.label23);
            this.gbFTP.Controls.Add(this.txtFTP_MirrorPath);
            this.gbFTP.Controls.Add(this.label7);
            this.gbFTP.Location = new System.Drawing.Point(12, 25);
            this.gbFTP.Name = "gbFTP";
            this.gbFTP.Size = new System.Drawing.Size(432, 62);
            this.gbFTP.TabIndex = 16;
            this.gbFTP.TabStop = false;
            this.gbFTP.Text = "FTP";
            // 
            // txtFTP_MirrorPass
            // 
            this.txtFTP_MirrorPass.Location = new System.Drawing.Point(276, 36);
            this.txtFTP_MirrorPass.Name = "txtFTP_MirrorPass";
            this.txtFTP_MirrorPass.PasswordChar = '*';
            this.txtFTP_MirrorPass.Size = new System.Drawing.Size(150, 20);
            this.txtFTP_MirrorPass.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtFTP_MirrorPass, "Парола за FTP сървърът");
            // 
            // txtFTP_MirrorUser
            // 
            this.txtFTP_MirrorUser.Location = new System.Drawing.Point(66, 36);
            this.txtFTP_MirrorUser.Name = "txtFTP_MirrorUser";
            this.txtFTP_MirrorUser.Size = new System.Drawing.Size(150, 20);
            this.txtFTP_MirrorUser.TabIndex = 5;
            this.toolTip1.SetToolTip(this.txtFTP_MirrorUser, "Потребител за FTP сървърът");
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(240, 39);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(30, 13);
            this.label24.TabIndex = 4;
            this.label24.Text = "&Pass";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(31, 39);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(29, 13);
            this.label23.TabIndex = 3;
            this.label23.Text = "&User";
            // 
            // txtFTP_MirrorPath
            // 
            this.txtFTP_MirrorPath.Location = new System.Drawing.Point(66, 9);
            this.txtFTP_MirrorPath.Name = "txtFTP_MirrorPath";
            this.txtFTP_MirrorPath.Size = new System.Drawing.Size(360, 20);
            this.txtFTP_MirrorPath.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtFTP_MirrorPath, "Път където да бъде качен архивът (без \"/<име на файл>\" в края) ");
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 12);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "&Път ftp://";
            // 
            // gbRecompression
            // 
            this.gbRecompression.Controls.Add(this.rbNC);
            this.gbRecompression.Controls.Add(this.rbLZMA);
            this.gbRecompression.Controls.Add(this.rbZIP);
            this.gbRecompression.Controls.Add(this.label3);
            this.gbRecompression.Controls.Add(this.nudZip);
            this.gbRecompression.Location = new System.Drawing.Point(12, 93);
            this.gbRecompression.Name = "gbRecompression";
            this.gbRecompression.Size = new System.Drawing.Size(432, 65);
            this.gbRecompression.TabIndex = 18;
            this.gbRecompression.TabStop = false;
            this.gbRecompression.Text = "(Пре)компресиране";
            // 
            // rbNC
            // 
            this.rbNC.AutoSize = true;
            this.rbNC.Location = new System.Drawing.Point(9, 19);
            this.rbNC.Name = "rbNC";
            this.rbNC.Size = new System.Drawing.Size(128, 17);
            this.rbNC.TabIndex = 19;
            this.rbNC.Text = "Не прекомпресирай";
            this.toolTip1.SetToolTip(this.rbNC, "Не прекомпресира посоченият файл");
            this.rbNC.UseVisualStyleBackColor = true;
            this.rbNC.CheckedChanged += new System.EventHandler(this.rbNC_CheckedChanged);
            // 
            // rbLZMA
            // 
            this.rbLZMA.AutoSize = true;
            this.rbLZMA.Checked = true;
            this.rbLZMA.Location = new System.Drawing.Point(276, 19);
            this.rbLZMA.Name = "rbLZMA";
            this.rbLZMA.Size = new System.Drawing.Size(131, 17);
            this.rbLZMA.TabIndex = 18;
            this.rbLZMA.TabStop = true;
            this.rbLZMA.Text = "LZMA прекомпресия";
            this.toolTip1.SetToolTip(this.rbLZMA, "Прекомпресира посоченият файл с LZMA компресия");
            this.rbLZMA.UseVisualStyleBackColor = true;
            this.rbLZMA.CheckedChanged += new System.EventHandler(this.rbLZMA_CheckedChanged);
            // 
            // rbZIP
            // 
            this.rbZIP.AutoSize = true;
            this.rbZIP.Location = new System.Drawing.Point(143, 19);
            this.rbZIP.Name = "rbZIP";
            this.rbZIP.Size = new System.Drawing.Size(119, 17);
            this.rbZIP.TabIndex = 17;
            this.rbZIP.Text = "ZIP прекомпресия";
            this.toolTip1.SetToolTip(this.rbZIP, "Прекомпресира посоченият файл с ZIP компресия с посоченото качество");
            this.rbZIP.UseVisualStyleBackColor = true;
            this.rbZIP.CheckedChanged += new System.EventHandler(this.rbZIP_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(140, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Ниво";
            // 
            // nudZip
            // 
            this.nudZip.Enabled = false;
            this.nudZip.Location = new System.Drawing.Point(179, 39);
            this.nudZip.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nudZip.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudZip.Name = "nudZip";
            this.nudZip.Size = new System.Drawing.Size(36, 20);
            this.nudZip.TabIndex = 15;
            this.nudZip.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // gbLZMA
            // 
            this.gbLZMA.Controls.Add(this.dudLZMA_MF);
            this.gbLZMA.Controls.Add(this.label5);
            this.gbLZMA.Controls.Add(this.nudLZMA_D);
            this.gbLZMA.Controls.Add(this.label4);
            this.gbLZMA.Controls.Add(this.nudLZMA_PB);
            this.gbLZMA.Controls.Add(this.label30);
            this.gbLZMA.Controls.Add(this.nudLZMA_LPB);
            this.gbLZMA.Controls.Add(this.label29);
            this.gbLZMA.Controls.Add(this.nudLZMA_LCB);
            this.gbLZMA.Controls.Add(this.label28);
            this.gbLZMA.Controls.Add(this.nudLZMA_FB);
            this.gbLZMA.Controls.Add(this.label27);
            this.gbLZMA.Controls.Add(this.nudLZMA_CM);
            this.gbLZMA.Controls.Add(this.label19);
            this.gbLZMA.Location = new System.Drawing.Point(15, 190);
            this.gbLZMA.Name = "gbLZMA";
            this.gbLZMA.Size = new System.Drawing.Size(429, 127);
            this.gbLZMA.TabIndex = 17;
            this.gbLZMA.TabStop = false;
            this.gbLZMA.Text = "Опции (LZMA)";
            // 
            // dudLZMA_MF
            // 
            this.dudLZMA_MF.Items.Add("bt2");
            this.dudLZMA_MF.Items.Add("bt3");
            this.dudLZMA_MF.Items.Add("bt4");
            this.dudLZMA_MF.Items.Add("hc4");
            this.dudLZMA_MF.Location = new System.Drawing.Point(368, 76);
            this.dudLZMA_MF.Name = "dudLZMA_MF";
            this.dudLZMA_MF.Size = new System.Drawing.Size(42, 20);
            this.dudLZMA_MF.Sorted = true;
            this.dudLZMA_MF.TabIndex = 25;
            this.dudLZMA_MF.Text = "bt4";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(213, 78);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(141, 13);
            this.label5.TabIndex = 24;
            this.label5.Text = "Откриване на съвпадения";
            // 
            // nudLZMA_D
            // 
            this.nudLZMA_D.Location = new System.Drawing.Point(368, 50);
            this.nudLZMA_D.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudLZMA_D.Name = "nudLZMA_D";
            this.nudLZMA_D.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_D.TabIndex = 23;
            this.toolTip1.SetToolTip(this.nudLZMA_D, "Размер на речника. По-голям речник=по-малък краен файл, но увеличава използваното кол" +
                    "ичество RAM. При файлове <100MB речник над 23 рядко дава повече от 1 MB разлика" +
                    " за крайният резултат.");
            this.nudLZMA_D.Value = new decimal(new int[] {
            23,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(213, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Речник";
            // 
            // nudLZMA_PB
            // 
            this.nudLZMA_PB.Location = new System.Drawing.Point(165, 75);
            this.nudLZMA_PB.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudLZMA_PB.Name = "nudLZMA_PB";
            this.nudLZMA_PB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_PB.TabIndex = 21;
            this.nudLZMA_PB.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(10, 77);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(65, 13);
            this.label30.TabIndex = 20;
            this.label30.Text = "Пос-битове";
            // 
            // nudLZMA_LPB
            // 
            this.nudLZMA_LPB.Location = new System.Drawing.Point(368, 24);
            this.nudLZMA_LPB.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudLZMA_LPB.Name = "nudLZMA_LPB";
            this.nudLZMA_LPB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_LPB.TabIndex = 19;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(213, 25);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(114, 13);
            this.label29.TabIndex = 18;
            this.label29.Text = "Буквални пос-битове";
            // 
            // nudLZMA_LCB
            // 
            this.nudLZMA_LCB.Location = new System.Drawing.Point(165, 101);
            this.nudLZMA_LCB.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudLZMA_LCB.Name = "nudLZMA_LCB";
            this.nudLZMA_LCB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_LCB.TabIndex = 17;
            this.nudLZMA_LCB.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(10, 103);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(142, 13);
            this.label28.TabIndex = 16;
            this.label28.Text = "Буквални контекст-битове";
            // 
            // nudLZMA_FB
            // 
            this.nudLZMA_FB.Location = new System.Drawing.Point(165, 49);
            this.nudLZMA_FB.Maximum = new decimal(new int[] {
            273,
            0,
            0,
            0});
            this.nudLZMA_FB.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudLZMA_FB.Name = "nudLZMA_FB";
            this.nudLZMA_FB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_FB.TabIndex = 15;
            this.nudLZMA_FB.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(10, 51);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(78, 13);
            this.label27.TabIndex = 14;
            this.label27.Text = "Бързи Битове";
            // 
            // nudLZMA_CM
            // 
            this.nudLZMA_CM.Location = new System.Drawing.Point(165, 23);
            this.nudLZMA_CM.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLZMA_CM.Name = "nudLZMA_CM";
            this.nudLZMA_CM.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_CM.TabIndex = 13;
            this.toolTip1.SetToolTip(this.nudLZMA_CM, "0 - \"отчитане на дейност\";1 - архивиране");
            this.nudLZMA_CM.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(10, 25);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(116, 13);
            this.label19.TabIndex = 12;
            this.label19.Text = "Компресиращ режим";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 167);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "Временна директория";
            // 
            // txtTempDir
            // 
            this.txtTempDir.Location = new System.Drawing.Point(138, 164);
            this.txtTempDir.Name = "txtTempDir";
            this.txtTempDir.ReadOnly = true;
            this.txtTempDir.Size = new System.Drawing.Size(268, 20);
            this.txtTempDir.TabIndex = 20;
            this.toolTip1.SetToolTip(this.txtTempDir, "Директория, която да съдържа междинните файлове при прекомпресиране");
            // 
            // btnFBD
            // 
            this.btnFBD.Image = ((System.Drawing.Image)(resources.GetObject("btnFBD.Image")));
            this.btnFBD.Location = new System.Drawing.Point(412, 163);
            this.btnFBD.Name = "btnFBD";
            this.btnFBD.Size = new System.Drawing.Size(32, 20);
            this.btnFBD.TabIndex = 26;
            this.toolTip1.SetToolTip(this.btnFBD, "Изважда диалог за избор на папка");
            this.btnFBD.UseVisualStyleBackColor = true;
            this.btnFBD.Click += new System.EventHandler(this.btnFBD_Click);
            // 
            // btnExit
            // 
            this.btnExit.Image = global::Insanity.Properties.Resources.delete_16x16;
            this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExit.Location = new System.Drawing.Point(371, 323);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(73, 23);
            this.btnExit.TabIndex = 28;
            this.btnExit.Text = "&Отказ";
            this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnExit, "Затваря прозорецът");
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Image = global::Insanity.Properties.Resources.OrangeArrow_16x16;
            this.btnUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpload.Location = new System.Drawing.Point(292, 323);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(73, 23);
            this.btnUpload.TabIndex = 27;
            this.btnUpload.Text = "&Започни";
            this.btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnUpload, "Започва ъплоудването");
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // UploadFTP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 351);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.btnFBD);
            this.Controls.Add(this.txtTempDir);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gbRecompression);
            this.Controls.Add(this.gbLZMA);
            this.Controls.Add(this.gbFTP);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.label1);
            this.Name = "UploadFTP";
            this.Text = "Ъплоудване на файл";
            this.Load += new System.EventHandler(this.UploadFTP_Load);
            this.gbFTP.ResumeLayout(false);
            this.gbFTP.PerformLayout();
            this.gbRecompression.ResumeLayout(false);
            this.gbRecompression.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZip)).EndInit();
            this.gbLZMA.ResumeLayout(false);
            this.gbLZMA.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_PB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LCB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_FB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_CM)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
