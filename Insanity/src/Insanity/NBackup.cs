/*
 * Windows Forms dialog that backs up a Firebird database by running nbackup.exe in a hidden
 * process and can then pack the resulting .nbk file as ZIP or LZMA. The Load handler fills in
 * paths, credentials and the list of local databases from the registry. The create button checks
 * the input and starts CreateBackUp on a separate thread. That worker builds the nbackup
 * arguments, waits for the process, compresses through a temporary file, writes the backup info
 * and can open the upload and mail dialogs, sending every window action back through Invoke. A 500
 * ms timer reads the FileInfo fields and the LZMA progress object the worker sets, to show sizes
 * while the job runs, and the dialog closes after a single run whether or not it succeeds.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using lannoLio;

namespace Insanity
{
    /// <summary>
    /// The dialog handles one backup per opening, because the worker's finally block always closes
    /// it.
    /// </summary>
    public class NBackup : Form
    {
        #region "Контроли"

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtFBNPass;
        private System.Windows.Forms.TextBox txtFBNUser;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Button btnNdb;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtNbackup;
        private System.Windows.Forms.Button btnOFDN;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtTempDir;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnFBD1;
        private System.Windows.Forms.TextBox txtBackUpName;
        /// <summary>
        /// Sent to nbackup as the -B backup level; the designer limits it to 0–4.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudLVL;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOFD;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnCreateBackUp;
        private System.Windows.Forms.ComboBox cbFBNPath;
        private System.Windows.Forms.ErrorProvider ep1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbFTP;
        private System.Windows.Forms.RadioButton rbNC;
        private System.Windows.Forms.RadioButton rbLZMA;
        private System.Windows.Forms.RadioButton rbZIP;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudZip;
        private System.Windows.Forms.GroupBox gbLZMA;
        private System.Windows.Forms.DomainUpDown dudLZMA_MF;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudLZMA_D;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudLZMA_PB;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.NumericUpDown nudLZMA_LPB;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown nudLZMA_LCB;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.NumericUpDown nudLZMA_FB;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.NumericUpDown nudLZMA_CM;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox cbSendByMail;
        private System.Windows.Forms.Timer tmrStatus;
        private System.Windows.Forms.GroupBox gbStatus;
        private System.Windows.Forms.Label lblLZMA_OutBytes;
        private System.Windows.Forms.Label lblLZMA_InBytes;
        private System.Windows.Forms.Label lblLZMA_Out;
        private System.Windows.Forms.Label lblLZMA_In;
        private System.Windows.Forms.Label lblBackUpSize;
        private System.Windows.Forms.Label lblTempFileSize;
        private System.Windows.Forms.Label lblOutFileSize;
        private System.Windows.Forms.Label lblInFileSize;

        #endregion

        #region "Променливи"

        /// <summary>
        /// This progress object is passed to the LZMA compressor and polled by tmrStatus_Tick for
        /// the bytes read and written. It is created once and is never null here.
        /// </summary>
        private lannoLio.LZMA_Progressbar LZMAP = new lannoLio.LZMA_Progressbar();
        /// <summary>
        /// This is only used as the starting folder of the save dialog and comes from the
        /// N_BackupDir registry value.
        /// </summary>
        private string BackUpDir = "";
        private string LogPos = "";
        /// <summary>
        /// This is null before a run and in no-compression mode, because nbackup then writes
        /// straight to the target; otherwise it points at the .nbk file in the temporary folder.
        /// </summary>
        private FileInfo TempFileInfo;
        /// <summary>
        /// This is set by the worker before nbackup starts, so the timer shows no archive size
        /// until a backup is under way.
        /// </summary>
        private FileInfo BackupFileInfo;
        private int CompressionLvl;

        #endregion

        #region "Конструктори"

        public NBackup()
        {
            InitializeComponent();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NBackup));
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.cbFBNPath = new System.Windows.Forms.ComboBox();
            this.nudLVL = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtFBNPass = new System.Windows.Forms.TextBox();
            this.txtFBNUser = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.btnNdb = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOFD = new System.Windows.Forms.Button();
            this.txtBackUpName = new System.Windows.Forms.TextBox();
            this.btnFBD1 = new System.Windows.Forms.Button();
            this.txtTempDir = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtNbackup = new System.Windows.Forms.TextBox();
            this.btnOFDN = new System.Windows.Forms.Button();
            this.label22 = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnCreateBackUp = new System.Windows.Forms.Button();
            this.ep1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbSendByMail = new System.Windows.Forms.CheckBox();
            this.cbFTP = new System.Windows.Forms.CheckBox();
            this.rbNC = new System.Windows.Forms.RadioButton();
            this.rbLZMA = new System.Windows.Forms.RadioButton();
            this.rbZIP = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.nudZip = new System.Windows.Forms.NumericUpDown();
            this.gbLZMA = new System.Windows.Forms.GroupBox();
            this.dudLZMA_MF = new System.Windows.Forms.DomainUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudLZMA_D = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudLZMA_PB = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.nudLZMA_LPB = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.nudLZMA_LCB = new System.Windows.Forms.NumericUpDown();
            this.label28 = new System.Windows.Forms.Label();
            this.nudLZMA_FB = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.nudLZMA_CM = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tmrStatus = new System.Windows.Forms.Timer(this.components);
            this.gbStatus = new System.Windows.Forms.GroupBox();
            this.lblLZMA_OutBytes = new System.Windows.Forms.Label();
            this.lblLZMA_InBytes = new System.Windows.Forms.Label();
            this.lblLZMA_Out = new System.Windows.Forms.Label();
            this.lblLZMA_In = new System.Windows.Forms.Label();
            this.lblBackUpSize = new System.Windows.Forms.Label();
            this.lblTempFileSize = new System.Windows.Forms.Label();
            this.lblOutFileSize = new System.Windows.Forms.Label();
            this.lblInFileSize = new System.Windows.Forms.Label();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLVL)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ep1)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZip)).BeginInit();
            this.gbLZMA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_PB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LCB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_FB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_CM)).BeginInit();
            this.gbStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cbFBNPath);
            this.groupBox6.Controls.Add(this.nudLVL);
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.label21);
            this.groupBox6.Controls.Add(this.txtFBNPass);
            this.groupBox6.Controls.Add(this.txtFBNUser);
            this.groupBox6.Controls.Add(this.label20);
            this.groupBox6.Controls.Add(this.btnNdb);
            this.groupBox6.Controls.Add(this.label19);
            this.groupBox6.Location = new System.Drawing.Point(12, 12);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(534, 89);
            this.groupBox6.TabIndex = 4;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "База";
            // 
            // cbFBNPath
            // 
            this.cbFBNPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbFBNPath.FormattingEnabled = true;
            this.cbFBNPath.Location = new System.Drawing.Point(6, 33);
            this.cbFBNPath.Name = "cbFBNPath";
            this.cbFBNPath.Size = new System.Drawing.Size(484, 21);
            this.cbFBNPath.TabIndex = 9;
            this.toolTip1.SetToolTip(this.cbFBNPath, "Пълен път до базата, която да бъде архивирана");
            this.cbFBNPath.Validating += new System.ComponentModel.CancelEventHandler(this.cbFBNPath_Validating);
            // 
            // nudLVL
            // 
            this.nudLVL.Location = new System.Drawing.Point(496, 58);
            this.nudLVL.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            this.nudLVL.Name = "nudLVL";
            this.nudLVL.Size = new System.Drawing.Size(32, 20);
            this.nudLVL.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(457, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Н&иво";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(236, 61);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(45, 13);
            this.label21.TabIndex = 5;
            this.label21.Text = "Па&рола";
            // 
            // txtFBNPass
            // 
            this.txtFBNPass.Location = new System.Drawing.Point(287, 58);
            this.txtFBNPass.Name = "txtFBNPass";
            this.txtFBNPass.PasswordChar = '*';
            this.txtFBNPass.Size = new System.Drawing.Size(140, 20);
            this.txtFBNPass.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtFBNPass, "Парола за локалният сървър");
            // 
            // txtFBNUser
            // 
            this.txtFBNUser.Location = new System.Drawing.Point(79, 58);
            this.txtFBNUser.Name = "txtFBNUser";
            this.txtFBNUser.Size = new System.Drawing.Size(140, 20);
            this.txtFBNUser.TabIndex = 4;
            this.toolTip1.SetToolTip(this.txtFBNUser, "Потребител за локалният сървър");
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(6, 61);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(67, 13);
            this.label20.TabIndex = 3;
            this.label20.Text = "&Потребител";
            // 
            // btnNdb
            // 
            this.btnNdb.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnNdb.Location = new System.Drawing.Point(496, 32);
            this.btnNdb.Name = "btnNdb";
            this.btnNdb.Size = new System.Drawing.Size(32, 20);
            this.btnNdb.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnNdb, "Отваря диалог за търсене на файлът с базата");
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
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnOFD);
            this.groupBox1.Controls.Add(this.txtBackUpName);
            this.groupBox1.Controls.Add(this.btnFBD1);
            this.groupBox1.Controls.Add(this.txtTempDir);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtNbackup);
            this.groupBox1.Controls.Add(this.btnOFDN);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Location = new System.Drawing.Point(12, 205);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(534, 138);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Пътища";
            // 
            // btnOFD
            // 
            this.btnOFD.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFD.Location = new System.Drawing.Point(496, 110);
            this.btnOFD.Name = "btnOFD";
            this.btnOFD.Size = new System.Drawing.Size(32, 20);
            this.btnOFD.TabIndex = 16;
            this.toolTip1.SetToolTip(this.btnOFD, "Изважда диалог за избор на файл");
            this.btnOFD.UseVisualStyleBackColor = true;
            this.btnOFD.Click += new System.EventHandler(this.btnOFD_Click);
            // 
            // txtBackUpName
            // 
            this.txtBackUpName.Location = new System.Drawing.Point(6, 110);
            this.txtBackUpName.Name = "txtBackUpName";
            this.txtBackUpName.ReadOnly = true;
            this.txtBackUpName.Size = new System.Drawing.Size(484, 20);
            this.txtBackUpName.TabIndex = 15;
            this.toolTip1.SetToolTip(this.txtBackUpName, "Пълен път до архивът, който трябва да бъде създаден");
            // 
            // btnFBD1
            // 
            this.btnFBD1.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnFBD1.Location = new System.Drawing.Point(496, 71);
            this.btnFBD1.Name = "btnFBD1";
            this.btnFBD1.Size = new System.Drawing.Size(32, 20);
            this.btnFBD1.TabIndex = 14;
            this.toolTip1.SetToolTip(this.btnFBD1, "Изважда диалог за избор на папка");
            this.btnFBD1.UseVisualStyleBackColor = true;
            this.btnFBD1.Click += new System.EventHandler(this.btnFBD1_Click);
            // 
            // txtTempDir
            // 
            this.txtTempDir.Location = new System.Drawing.Point(6, 71);
            this.txtTempDir.Name = "txtTempDir";
            this.txtTempDir.ReadOnly = true;
            this.txtTempDir.Size = new System.Drawing.Size(484, 20);
            this.txtTempDir.TabIndex = 13;
            this.toolTip1.SetToolTip(this.txtTempDir, "Директория, която да съдържа междинните файлове при архивиране");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "&Временна директория";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 94);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Им&е на архив";
            // 
            // txtNbackup
            // 
            this.txtNbackup.Location = new System.Drawing.Point(6, 32);
            this.txtNbackup.Name = "txtNbackup";
            this.txtNbackup.ReadOnly = true;
            this.txtNbackup.Size = new System.Drawing.Size(484, 20);
            this.txtNbackup.TabIndex = 10;
            this.txtNbackup.Text = "C:\\Program Files\\Firebird\\Firebird_2_0\\bin\\nbackup.exe";
            this.toolTip1.SetToolTip(this.txtNbackup, "Пълен път до nbackup.exe, който да бъде използван при архивирането");
            // 
            // btnOFDN
            // 
            this.btnOFDN.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnOFDN.Location = new System.Drawing.Point(496, 32);
            this.btnOFDN.Name = "btnOFDN";
            this.btnOFDN.Size = new System.Drawing.Size(32, 20);
            this.btnOFDN.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnOFDN, "Изважда диалог за избор на файл");
            this.btnOFDN.UseVisualStyleBackColor = true;
            this.btnOFDN.Click += new System.EventHandler(this.btnOFDN_Click);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(3, 16);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(101, 13);
            this.label22.TabIndex = 8;
            this.label22.Text = "&Място на Nbackup";
            // 
            // btnExit
            // 
            this.btnExit.Image = global::Insanity.Properties.Resources.delete_16x16;
            this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExit.Location = new System.Drawing.Point(682, 344);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(83, 23);
            this.btnExit.TabIndex = 13;
            this.btnExit.Text = "&Отказ";
            this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnExit, "Затваря прозорецът");
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnCreateBackUp
            // 
            this.btnCreateBackUp.Image = ((System.Drawing.Image)(resources.GetObject("btnCreateBackUp.Image")));
            this.btnCreateBackUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCreateBackUp.Location = new System.Drawing.Point(593, 344);
            this.btnCreateBackUp.Name = "btnCreateBackUp";
            this.btnCreateBackUp.Size = new System.Drawing.Size(83, 23);
            this.btnCreateBackUp.TabIndex = 12;
            this.btnCreateBackUp.Text = "&Архивирай";
            this.btnCreateBackUp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnCreateBackUp, "Започва процедурата по архивирането");
            this.btnCreateBackUp.UseVisualStyleBackColor = true;
            this.btnCreateBackUp.Click += new System.EventHandler(this.btnCreateBackUp_Click);
            // 
            // ep1
            // 
            this.ep1.ContainerControl = this;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbSendByMail);
            this.groupBox2.Controls.Add(this.cbFTP);
            this.groupBox2.Controls.Add(this.rbNC);
            this.groupBox2.Controls.Add(this.rbLZMA);
            this.groupBox2.Controls.Add(this.rbZIP);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.nudZip);
            this.groupBox2.Location = new System.Drawing.Point(12, 107);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(534, 89);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Допълнителни опции";
            // 
            // cbSendByMail
            // 
            this.cbSendByMail.AutoSize = true;
            this.cbSendByMail.Location = new System.Drawing.Point(6, 52);
            this.cbSendByMail.Name = "cbSendByMail";
            this.cbSendByMail.Size = new System.Drawing.Size(158, 17);
            this.cbSendByMail.TabIndex = 22;
            this.cbSendByMail.Text = "Изпрати архивът по e-mail";
            this.cbSendByMail.UseVisualStyleBackColor = true;
            // 
            // cbFTP
            // 
            this.cbFTP.AutoSize = true;
            this.cbFTP.Location = new System.Drawing.Point(6, 29);
            this.cbFTP.Name = "cbFTP";
            this.cbFTP.Size = new System.Drawing.Size(157, 17);
            this.cbFTP.TabIndex = 20;
            this.cbFTP.Text = "Ъплоудни архивът по FTP";
            this.toolTip1.SetToolTip(this.cbFTP, "Да бъде създаден .nbk файл без допълнителна компресия");
            this.cbFTP.UseVisualStyleBackColor = true;
            // 
            // rbNC
            // 
            this.rbNC.AutoSize = true;
            this.rbNC.Location = new System.Drawing.Point(324, 19);
            this.rbNC.Name = "rbNC";
            this.rbNC.Size = new System.Drawing.Size(103, 17);
            this.rbNC.TabIndex = 19;
            this.rbNC.Text = "Без компресия";
            this.toolTip1.SetToolTip(this.rbNC, "Ъплоудване на архивът след успешно създаване");
            this.rbNC.UseVisualStyleBackColor = true;
            this.rbNC.CheckedChanged += new System.EventHandler(this.rbNC_CheckedChanged);
            // 
            // rbLZMA
            // 
            this.rbLZMA.AutoSize = true;
            this.rbLZMA.Checked = true;
            this.rbLZMA.Location = new System.Drawing.Point(324, 65);
            this.rbLZMA.Name = "rbLZMA";
            this.rbLZMA.Size = new System.Drawing.Size(114, 17);
            this.rbLZMA.TabIndex = 18;
            this.rbLZMA.TabStop = true;
            this.rbLZMA.Text = "LZMA Компресия";
            this.toolTip1.SetToolTip(this.rbLZMA, "Да бъде създаден LZMA (7zip) архив със съответните настройки. Изисква повече ресурс, но постига по-малък размер на архивът");
            this.rbLZMA.UseVisualStyleBackColor = true;
            this.rbLZMA.CheckedChanged += new System.EventHandler(this.rbLZMA_CheckedChanged);
            // 
            // rbZIP
            // 
            this.rbZIP.AutoSize = true;
            this.rbZIP.Location = new System.Drawing.Point(324, 42);
            this.rbZIP.Name = "rbZIP";
            this.rbZIP.Size = new System.Drawing.Size(102, 17);
            this.rbZIP.TabIndex = 17;
            this.rbZIP.Text = "ZIP Компресия";
            this.toolTip1.SetToolTip(this.rbZIP, "Да бъде създаден ZIP архив със съответното ниво на компресия");
            this.rbZIP.UseVisualStyleBackColor = true;
            this.rbZIP.CheckedChanged += new System.EventHandler(this.rbZIP_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(448, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Ниво";
            // 
            // nudZip
            // 
            this.nudZip.Enabled = false;
            this.nudZip.Location = new System.Drawing.Point(487, 42);
            this.nudZip.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
            this.nudZip.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudZip.Name = "nudZip";
            this.nudZip.Size = new System.Drawing.Size(36, 20);
            this.nudZip.TabIndex = 15;
            this.nudZip.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // gbLZMA
            // 
            this.gbLZMA.Controls.Add(this.dudLZMA_MF);
            this.gbLZMA.Controls.Add(this.label5);
            this.gbLZMA.Controls.Add(this.nudLZMA_D);
            this.gbLZMA.Controls.Add(this.label6);
            this.gbLZMA.Controls.Add(this.nudLZMA_PB);
            this.gbLZMA.Controls.Add(this.label30);
            this.gbLZMA.Controls.Add(this.nudLZMA_LPB);
            this.gbLZMA.Controls.Add(this.label29);
            this.gbLZMA.Controls.Add(this.nudLZMA_LCB);
            this.gbLZMA.Controls.Add(this.label28);
            this.gbLZMA.Controls.Add(this.nudLZMA_FB);
            this.gbLZMA.Controls.Add(this.label27);
            this.gbLZMA.Controls.Add(this.nudLZMA_CM);
            this.gbLZMA.Controls.Add(this.label7);
            this.gbLZMA.Location = new System.Drawing.Point(552, 12);
            this.gbLZMA.Name = "gbLZMA";
            this.gbLZMA.Size = new System.Drawing.Size(213, 206);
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
            this.dudLZMA_MF.Location = new System.Drawing.Point(165, 179);
            this.dudLZMA_MF.Name = "dudLZMA_MF";
            this.dudLZMA_MF.Size = new System.Drawing.Size(42, 20);
            this.dudLZMA_MF.Sorted = true;
            this.dudLZMA_MF.TabIndex = 25;
            this.dudLZMA_MF.Text = "bt4";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 181);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(141, 13);
            this.label5.TabIndex = 24;
            this.label5.Text = "Откриване на съвпадения";
            // 
            // nudLZMA_D
            // 
            this.nudLZMA_D.Location = new System.Drawing.Point(165, 153);
            this.nudLZMA_D.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudLZMA_D.Name = "nudLZMA_D";
            this.nudLZMA_D.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_D.TabIndex = 23;
            this.toolTip1.SetToolTip(this.nudLZMA_D, "Размер на речника. По-голям речник=по-малък краен файл, но увеличава използваното количество RAM. При файлове <100MB речник над 23 рядко дава повече от 1 MB разлика за крайният резултат.");
            this.nudLZMA_D.Value = new decimal(new int[] { 23, 0, 0, 0 });
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 155);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(43, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "Речник";
            // 
            // nudLZMA_PB
            // 
            this.nudLZMA_PB.Location = new System.Drawing.Point(165, 75);
            this.nudLZMA_PB.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            this.nudLZMA_PB.Name = "nudLZMA_PB";
            this.nudLZMA_PB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_PB.TabIndex = 21;
            this.nudLZMA_PB.Value = new decimal(new int[] { 2, 0, 0, 0 });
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
            this.nudLZMA_LPB.Location = new System.Drawing.Point(165, 127);
            this.nudLZMA_LPB.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            this.nudLZMA_LPB.Name = "nudLZMA_LPB";
            this.nudLZMA_LPB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_LPB.TabIndex = 19;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(10, 128);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(114, 13);
            this.label29.TabIndex = 18;
            this.label29.Text = "Буквални пос-битове";
            // 
            // nudLZMA_LCB
            // 
            this.nudLZMA_LCB.Location = new System.Drawing.Point(165, 101);
            this.nudLZMA_LCB.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.nudLZMA_LCB.Name = "nudLZMA_LCB";
            this.nudLZMA_LCB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_LCB.TabIndex = 17;
            this.nudLZMA_LCB.Value = new decimal(new int[] { 3, 0, 0, 0 });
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
            this.nudLZMA_FB.Maximum = new decimal(new int[] { 273, 0, 0, 0 });
            this.nudLZMA_FB.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudLZMA_FB.Name = "nudLZMA_FB";
            this.nudLZMA_FB.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_FB.TabIndex = 15;
            this.nudLZMA_FB.Value = new decimal(new int[] { 128, 0, 0, 0 });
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
            this.nudLZMA_CM.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLZMA_CM.Name = "nudLZMA_CM";
            this.nudLZMA_CM.Size = new System.Drawing.Size(42, 20);
            this.nudLZMA_CM.TabIndex = 13;
            this.toolTip1.SetToolTip(this.nudLZMA_CM, "0 - \"отчитане на дейност\";1 - архивиране");
            this.nudLZMA_CM.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 25);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(116, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Компресиращ режим";
            // 
            // tmrStatus
            // 
            this.tmrStatus.Enabled = true;
            this.tmrStatus.Interval = 500;
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // gbStatus
            // 
            this.gbStatus.Controls.Add(this.lblLZMA_OutBytes);
            this.gbStatus.Controls.Add(this.lblLZMA_InBytes);
            this.gbStatus.Controls.Add(this.lblLZMA_Out);
            this.gbStatus.Controls.Add(this.lblLZMA_In);
            this.gbStatus.Controls.Add(this.lblBackUpSize);
            this.gbStatus.Controls.Add(this.lblTempFileSize);
            this.gbStatus.Controls.Add(this.lblOutFileSize);
            this.gbStatus.Controls.Add(this.lblInFileSize);
            this.gbStatus.Location = new System.Drawing.Point(555, 224);
            this.gbStatus.Name = "gbStatus";
            this.gbStatus.Size = new System.Drawing.Size(210, 119);
            this.gbStatus.TabIndex = 23;
            this.gbStatus.TabStop = false;
            this.gbStatus.Text = "Статус";
            this.gbStatus.Visible = false;
            // 
            // lblLZMA_OutBytes
            // 
            this.lblLZMA_OutBytes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLZMA_OutBytes.Location = new System.Drawing.Point(130, 94);
            this.lblLZMA_OutBytes.Name = "lblLZMA_OutBytes";
            this.lblLZMA_OutBytes.Size = new System.Drawing.Size(74, 14);
            this.lblLZMA_OutBytes.TabIndex = 18;
            this.lblLZMA_OutBytes.Visible = false;
            // 
            // lblLZMA_InBytes
            // 
            this.lblLZMA_InBytes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLZMA_InBytes.Location = new System.Drawing.Point(130, 70);
            this.lblLZMA_InBytes.Name = "lblLZMA_InBytes";
            this.lblLZMA_InBytes.Size = new System.Drawing.Size(74, 14);
            this.lblLZMA_InBytes.TabIndex = 17;
            this.lblLZMA_InBytes.Visible = false;
            // 
            // lblLZMA_Out
            // 
            this.lblLZMA_Out.AutoSize = true;
            this.lblLZMA_Out.Location = new System.Drawing.Point(6, 95);
            this.lblLZMA_Out.Name = "lblLZMA_Out";
            this.lblLZMA_Out.Size = new System.Drawing.Size(87, 13);
            this.lblLZMA_Out.TabIndex = 16;
            this.lblLZMA_Out.Text = "LZMA записано";
            this.lblLZMA_Out.Visible = false;
            // 
            // lblLZMA_In
            // 
            this.lblLZMA_In.AutoSize = true;
            this.lblLZMA_In.Location = new System.Drawing.Point(6, 71);
            this.lblLZMA_In.Name = "lblLZMA_In";
            this.lblLZMA_In.Size = new System.Drawing.Size(91, 13);
            this.lblLZMA_In.TabIndex = 4;
            this.lblLZMA_In.Text = "LZMA прочетено";
            this.lblLZMA_In.Visible = false;
            // 
            // lblBackUpSize
            // 
            this.lblBackUpSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBackUpSize.Location = new System.Drawing.Point(130, 39);
            this.lblBackUpSize.Name = "lblBackUpSize";
            this.lblBackUpSize.Size = new System.Drawing.Size(74, 14);
            this.lblBackUpSize.TabIndex = 3;
            this.lblBackUpSize.Visible = false;
            // 
            // lblTempFileSize
            // 
            this.lblTempFileSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTempFileSize.Location = new System.Drawing.Point(130, 15);
            this.lblTempFileSize.Name = "lblTempFileSize";
            this.lblTempFileSize.Size = new System.Drawing.Size(74, 14);
            this.lblTempFileSize.TabIndex = 2;
            // 
            // lblOutFileSize
            // 
            this.lblOutFileSize.AutoSize = true;
            this.lblOutFileSize.Location = new System.Drawing.Point(6, 40);
            this.lblOutFileSize.Name = "lblOutFileSize";
            this.lblOutFileSize.Size = new System.Drawing.Size(68, 13);
            this.lblOutFileSize.TabIndex = 1;
            this.lblOutFileSize.Text = "Готов архив";
            this.lblOutFileSize.Visible = false;
            // 
            // lblInFileSize
            // 
            this.lblInFileSize.AutoSize = true;
            this.lblInFileSize.Location = new System.Drawing.Point(6, 16);
            this.lblInFileSize.Name = "lblInFileSize";
            this.lblInFileSize.Size = new System.Drawing.Size(87, 13);
            this.lblInFileSize.TabIndex = 0;
            this.lblInFileSize.Text = "Временен файл";
            // 
            // NBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(771, 373);
            this.Controls.Add(this.gbStatus);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbLZMA);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnCreateBackUp);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox6);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(5600, 3240);
            this.MinimumSize = new System.Drawing.Size(560, 324);
            this.Name = "NBackup";
            this.ShowInTaskbar = false;
            this.Text = "NBackup";
            this.Load += new System.EventHandler(this.NBackup_Load);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLVL)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ep1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZip)).EndInit();
            this.gbLZMA.ResumeLayout(false);
            this.gbLZMA.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_PB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LCB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_FB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLZMA_CM)).EndInit();
            this.gbStatus.ResumeLayout(false);
            this.gbStatus.PerformLayout();
            this.ResumeLayout(false);
        }

        #region Кодът от създаването - не закачате непипайте!

        private void btnNdb_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.CheckFileExists = true;
            ofd.Multiselect = false;
            ofd.Filter = "Firebird Database|*.fdb";

            if (ofd.ShowDialog() == DialogResult.Cancel) return;

            cbFBNPath.Text = ofd.FileName;
        }

        /// <summary>
        /// Lets the user pick a different nbackup.exe; the filter only shows files with exactly
        /// that name.
        /// </summary>
        private void btnOFDN_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.CheckFileExists = true;
            ofd.Multiselect = false;
            ofd.Filter = "NBackup|nbackup.exe";

            if (ofd.ShowDialog() == DialogResult.Cancel) return;

            txtNbackup.Text = ofd.FileName;

        }

        /// <summary>
        /// The file filter follows the selected compression mode. The order of checks makes ZIP the
        /// fallback when neither no-compression nor LZMA is checked.
        /// </summary>
        private void btnOFD_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.CheckPathExists = true;

            if (rbNC.Checked)
            {
                sfd.Filter = "Nbackups|*.nbk";
            }
            else if (rbLZMA.Checked)
            {
                sfd.Filter = "LZMA Nbackups|*.lzma";
            }
            else
            {
                sfd.Filter = "Backups|*.zip";
            }

            sfd.OverwritePrompt = true;
            sfd.SupportMultiDottedExtensions = false;
            sfd.InitialDirectory = BackUpDir;

            if (sfd.ShowDialog() == DialogResult.Cancel) return;

            txtBackUpName.Text = sfd.FileName;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checks the input on the UI thread, removes any old archive the user agrees to replace,
        /// sets up the status labels for the chosen mode and only then starts the worker thread.
        /// </summary>
        private void btnCreateBackUp_Click(object sender, EventArgs e)
        {
            // The path's check leaves its mark on the error provider.
            if (!Validate() || ep1.GetError(cbFBNPath).Length > 0) return;

            if (String.IsNullOrEmpty(txtBackUpName.Text))
            {
                MessageBox.Show(this, "Моля въведете име на архив!", "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            if (File.Exists(txtBackUpName.Text))
            {
                if (MessageBox.Show(this, "Съществува архив с посоченото име! Желаете ли да презапишете върху него?", "Въпрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // The old file is deleted here, before the worker starts, so the status timer
                // never reports the size of the previous archive.
                File.Delete(txtBackUpName.Text);
            }

            Thread newThread = new Thread(CreateBackUp);

            // LZMA progress comes from the byte counters in LZMAP, while the other modes show the
            // growing size of the output file, so only one set of labels is shown.
            lblOutFileSize.Visible = !rbLZMA.Checked;
            lblBackUpSize.Visible = !rbLZMA.Checked;

            lblLZMA_In.Visible = rbLZMA.Checked;
            lblLZMA_Out.Visible = rbLZMA.Checked;
            lblLZMA_InBytes.Visible = rbLZMA.Checked;
            lblLZMA_OutBytes.Visible = rbLZMA.Checked;

            gbStatus.Visible = true;

            newThread.Start();

            // This message box is modal on the UI thread while the worker runs. It keeps pumping
            // messages, so the worker's Invoke calls can still go through.
            MessageBox.Show(this, "Архивирането започнато в " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"), "Инфо", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Wraps a value in double quotes for the command line and puts a backslash in front of any
        /// quote inside it. Null becomes "", so a user named ab"c becomes "ab\"c".
        /// </summary>
        private static string QuoteArg(string value)
        {
            return "\"" + (value ?? "").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Runs on the worker thread and returns no result: errors are shown in a message box, and
        /// the finally block always re-enables and closes the dialog.
        /// </summary>
        private void CreateBackUp()
        {
            try
            {
                // Windows are driven from the dialog's own thread, not from this worker.
                Invoke((MethodInvoker)delegate
                {
                    this.Enabled = false;
                    this.Text = "Създавам " + txtBackUpName.Text + " от " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                });
                FileInfo fi = new FileInfo(txtBackUpName.Text);

                string FileName = txtBackUpName.Text;
                // The database path's opening quote is written here and closed by one of the
                // branches below. For example, user SYSDBA, password x, level 0 and C:\a.fdb with
                // target C:\b.nbk give: -U "SYSDBA" -P "x" -B 0 "C:\a.fdb" "C:\b.nbk".
                string Options = "-U " + QuoteArg(txtFBNUser.Text) + " -P " + QuoteArg(txtFBNPass.Text) + " -B " + nudLVL.Value.ToString() + " \"" + cbFBNPath.Text;
                // The intermediate file takes the archive's name with a .nbk extension, so
                // backup.lzma becomes backup.nbk.
                string NFile = System.IO.Path.ChangeExtension(fi.Name, ".nbk");

                if (rbNC.Checked)
                {
                    Options += "\" \"" + txtBackUpName.Text + "\"";
                }
                else
                {
                    // The temporary folder text is joined with no separator, so this needs the
                    // trailing backslash that btnFBD1_Click and the registry default supply. For
                    // example, C:\temp\ and backup.nbk give C:\temp\backup.nbk.
                    Options += "\" \"" + txtTempDir.Text + NFile + "\"";
                }


                BackupFileInfo = new FileInfo(txtBackUpName.Text);
                TempFileInfo = rbNC.Checked ? null : new FileInfo(txtTempDir.Text + NFile);

                // tmrStatus is a Windows Forms timer, so it is started on the UI thread. From then
                // on, each tick reads the FileInfo fields set just above.
                Invoke((MethodInvoker)tmrStatus.Start);

                // A leftover intermediate file is removed before nbackup writes a new one.
                if (File.Exists(txtTempDir.Text + NFile))
                {
                    File.Delete(txtTempDir.Text + NFile);
                }

                // Create a new process info structure.
                ProcessStartInfo pInfo = new ProcessStartInfo(txtNbackup.Text, Options);

                pInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pInfo.CreateNoWindow = true;
                pInfo.ErrorDialog = false;
                pInfo.RedirectStandardOutput = true;
                pInfo.RedirectStandardError = true;
                pInfo.UseShellExecute = false;

                Process newprocess = Process.Start(pInfo);

                // Both pipes are read while nbackup runs, so that neither fills up and stops it.
                System.Threading.Tasks.Task<string> sErr = newprocess.StandardError.ReadToEndAsync();
                // This blocks until nbackup closes its output, which in practice happens when it
                // ends.
                string sMsg = newprocess.StandardOutput.ReadToEnd();

                newprocess.WaitForExit();

                // Only standard output is searched for this SQL error code; when it is found, no
                // compression, info file, upload or mail takes place.
                if (sMsg.IndexOf("SQLCODE:-901") >= 0)
                {
                    Invoke((MethodInvoker)delegate { MessageBox.Show(this, "Архивът не беше успешен! Вероятно е необходимо дефрагментиране за да се премине към ODS11.", "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); });
                    // The dialog closes in finally.
                    return;
                }

                if (rbZIP.Checked)
                {
                    KellermanSoftware.SharpZipWrapper.ZipHelper zh = new KellermanSoftware.SharpZipWrapper.ZipHelper();

                    // The ZIP level comes from nudZip, which the designer limits to 1–9. The
                    // intermediate .nbk file is deleted once it has been packed.
                    zh.AddFilesToZip(FileName, txtTempDir.Text, NFile, false, "", (int)nudZip.Value);

                    File.Delete(txtTempDir.Text + NFile);
                }
                else if (rbLZMA.Checked)
                {
                    // The LZMA settings from the option controls are passed as they are, and LZMAP
                    // collects the progress that the timer shows.
                    FileCompression.CompressFile(txtTempDir.Text + "\\" + NFile, FileName,(int)nudLZMA_D.Value, (int)nudLZMA_PB.Value, (int)nudLZMA_LCB.Value, (int)nudLZMA_LPB.Value, (int)nudLZMA_CM.Value, (int)nudLZMA_FB.Value, dudLZMA_MF.Text, LZMAP );

                    File.Delete(txtTempDir.Text + NFile);
                }

                // The recorded duration covers nbackup and the compression that follows it,
                // measured from the process start time.
                TimeSpan ts = DateTime.Now - newprocess.StartTime;

                FileTools.CreateBackupInfo(txtBackUpName.Text, newprocess.StartTime, ts);

                if (cbFTP.Checked)
                {
                    // Windows are driven from the dialog's own thread, not from this worker.
                    Invoke((MethodInvoker)delegate { using (UploadFTP uftp = new UploadFTP(txtBackUpName.Text, false))
                    uftp.ShowDialog(); });
                }

                if (cbSendByMail.Checked)
                {
                    Invoke((MethodInvoker)delegate { using (SendMail sm = new SendMail(txtBackUpName.Text, false))
                    sm.ShowDialog(); });
                }

                Invoke((MethodInvoker)delegate
                {
                    MessageBox.Show(this, "Архивирането завършено в " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"), "Инфо", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Enabled = true;
                });
            }
            catch (Exception ex)
            {
                Invoke((MethodInvoker)delegate { MessageBox.Show(this, ex.Message, "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); });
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
        /// Reads settings from HKLM. If the application-wide flag is set, it also shows the
        /// password in plain text and makes the path fields editable.
        /// </summary>
        private void NBackup_Load(object sender, EventArgs e)
        {

            if (Program.MasterOfDisasterHasStartedInsanity)
            {
                txtFBNPass.PasswordChar = '\0';
                txtTempDir.ReadOnly = false;
                txtNbackup.ReadOnly = false;
                txtBackUpName.ReadOnly = false;
            }

            // Each value has a default for when it is missing, so the temporary folder defaults to
            // C:\temp\ with its trailing backslash. The stored password is decrypted with
            // Security.DecryptStr before it is shown.
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity", true))
            {
                BackUpDir = (string)rk.GetValue("N_BackupDir", @"C:\backups\");
                txtTempDir.Text = (string)rk.GetValue("TempDir", @"C:\temp\");
                CompressionLvl = (int)rk.GetValue("CompressionLevel", 6);
                txtFBNUser.Text = (string)rk.GetValue("N_FB_User", "SYSDBA");
                txtFBNPass.Text = Security.DecryptStr((string)rk.GetValue("N_FB_Pass", ""), "ENCRYPTION_KEY_PLACEHOLDER");
                LogPos = (string)rk.GetValue("LogPos", @"C:\backups.log");
                txtNbackup.Text = (string)rk.GetValue("NbackupPos", @"C:\Program Files\Firebird\Firebird_2_0\bin\nbackup.exe");
            }

            cbFBNPath.Items.Clear();

            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules", true))
            {
                string[] sSubKeys = rk.GetSubKeyNames();

                foreach (string sSub in sSubKeys)
                {
                    using (RegistryKey rk1 = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules\" + sSub, true))
                    {
                        if(((string)rk1.GetValue("FbHost", "127.0.0.1/3050")).StartsWith("127.0.0.1"))
                        {
                            cbFBNPath.Items.Add((string)rk1.GetValue("FbPath", "aton.fdb"));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The chosen folder always ends with a backslash, because the worker builds file paths by
        /// plain string joining.
        /// </summary>
        private void btnFBD1_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog() == DialogResult.Cancel) return;

            txtTempDir.Text = fbd.SelectedPath.EndsWith("\\") ? fbd.SelectedPath : fbd.SelectedPath + "\\";
        }

        /// <summary>
        /// Marks the path through ep1 instead of cancelling the event. The create button then
        /// refuses to start while this error text is not empty.
        /// </summary>
        private void cbFBNPath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!File.Exists(cbFBNPath.Text))
            {
                ep1.SetError(cbFBNPath, "Несъществуващ файл!");
                return;
            }
            else
            {
                ep1.SetError(cbFBNPath, "");
            }
        }

        /// <summary>
        /// The LZMA options can only be edited while LZMA is selected. The archive name's extension
        /// is switched so it matches the mode.
        /// </summary>
        private void rbLZMA_CheckedChanged(object sender, EventArgs e)
        {
            gbLZMA.Enabled = rbLZMA.Checked;
            // Path.ChangeExtension leaves an empty name empty, so before any name is chosen this
            // has no effect.
            txtBackUpName.Text = System.IO.Path.ChangeExtension(txtBackUpName.Text, ".lzma");
        }

        private void rbZIP_CheckedChanged(object sender, EventArgs e)
        {
            nudZip.Enabled = rbZIP.Checked;
            txtBackUpName.Text = System.IO.Path.ChangeExtension(txtBackUpName.Text, ".zip");
        }

        private void rbNC_CheckedChanged(object sender, EventArgs e)
        {
            txtBackUpName.Text = System.IO.Path.ChangeExtension(txtBackUpName.Text, ".nbk");
        }

        /// <summary>
        /// Runs every 500 ms from the start, but shows nothing until the worker has set the
        /// FileInfo fields. Refresh is needed because FileInfo caches the size it first read.
        /// </summary>
        private void tmrStatus_Tick(object sender, EventArgs e)
        {
            if(TempFileInfo != null)
            {
                TempFileInfo.Refresh();
                if (TempFileInfo.Exists)
                {
                    lblTempFileSize.Text = lannoLio.Formats.AbsSize(TempFileInfo.Length);
                }
            }

            if (rbLZMA.Checked)
            {
                if (LZMAP != null)
                {
                    lblLZMA_InBytes.Text = lannoLio.Formats.AbsSize(LZMAP.InBytes);
                    lblLZMA_OutBytes.Text = lannoLio.Formats.AbsSize(LZMAP.OutBytes);
                }
            }
            else if (BackupFileInfo != null)
            {
                BackupFileInfo.Refresh();
                if (BackupFileInfo.Exists)
                {
                    lblBackUpSize.Text = lannoLio.Formats.AbsSize(BackupFileInfo.Length);
                }
            }
        }

        #endregion
    }
}
