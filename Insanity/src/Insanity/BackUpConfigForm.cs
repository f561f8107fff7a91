/*
 * Lets the user edit one backup configuration stored under a registry key in HKEY_LOCAL_MACHINE,
 * whose path is passed to the constructor. On Load the key is created if it is absent, and its
 * values are read into two tabs: Firebird connection settings and the backup schedule. The
 * schedule tab holds a list of daily times, each with a level and FTP/FS flags. Entries are added,
 * changed or removed one at a time, or generated in bulk by AutoGen on a worker thread that hands
 * the work back to the UI thread. A per-level table of space limits sits beside the list. Save
 * checks alias uniqueness and numeric input, asks for confirmation, then writes every value back
 * and closes the dialog with OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Threading;
using FirebirdSql.Data.Services;
using FirebirdSql.Data.FirebirdClient;

namespace Insanity
{
    /// <include file='BackUpConfigFormDoc.xml' path='BackUpConfigForm/*'/>
    public class BackUpConfigForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox txtFbServer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox gbConnectInfo;
        private System.Windows.Forms.RadioButton rbFbRemote;
        private System.Windows.Forms.RadioButton rbFbLocalConnection;
        private System.Windows.Forms.ErrorProvider ep1;
        private System.Windows.Forms.NumericUpDown nudFbPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtFbPass;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFbUser;
        private System.Windows.Forms.Button btnTryLogin;
        private System.Windows.Forms.ToolTip tt1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbKnownDatabases;
        private System.Windows.Forms.Button btnBrowseLocal;
        private System.Windows.Forms.CheckBox cbFS;
        private System.Windows.Forms.CheckBox cbFTP;
        /// <summary>
        /// Six rows, one per level from -1 to 4. The first column is read-only and holds the level;
        /// the second holds the space limit in megabytes, at most five characters.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvLimits;
        private System.Windows.Forms.DataGridViewTextBoxColumn lvl;
        private System.Windows.Forms.DataGridViewTextBoxColumn Limit;
        /// <summary>
        /// Columns are time (HH:mm:ss), level, FTP flag and FS flag, the flags being "1" or "0".
        /// Each item's Name is set to its time text, so time lookups by key find at most one entry
        /// per time.
        /// </summary>
        private System.Windows.Forms.ListView lvTimes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown nudLVL;
        private System.Windows.Forms.Button btnRem;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.GroupBox gbAutoGen;
        private System.Windows.Forms.CheckBox cbAutoGenFS;
        private System.Windows.Forms.CheckBox cbAutoGenFTP;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudAutoGenLvl;
        private System.Windows.Forms.CheckBox cbClearOldPeriods;
        private System.Windows.Forms.Button btnAutoGen;
        private System.Windows.Forms.TextBox txtTimecounts;
        private System.Windows.Forms.DateTimePicker dtpTimespan;
        private System.Windows.Forms.RadioButton rbTimecounts;
        private System.Windows.Forms.RadioButton rbTimespan;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.ComboBox cbIncType;
        private System.Windows.Forms.TextBox txtInc;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnAddTime;
        private System.Windows.Forms.DateTimePicker dtp0;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtAlias;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;

        /// <summary>
        /// Освобождаване на използваните ресурси.
        /// </summary>
        /// <param name="disposing">true, ако управляваните ресурси трябва да бъдат освободени; false в противен случай.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider and ToolTip, so disposing it releases them with
            // the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <include file='BackUpConfigFormDoc.xml' path='BackUpConfigForm/InitializeComponent/*'/>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtAlias = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnTryLogin = new System.Windows.Forms.Button();
            this.btnBrowseLocal = new System.Windows.Forms.Button();
            this.cbKnownDatabases = new System.Windows.Forms.ComboBox();
            this.gbConnectInfo = new System.Windows.Forms.GroupBox();
            this.txtFbPass = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtFbUser = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudFbPort = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.rbFbRemote = new System.Windows.Forms.RadioButton();
            this.txtFbServer = new System.Windows.Forms.TextBox();
            this.rbFbLocalConnection = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.cbFS = new System.Windows.Forms.CheckBox();
            this.cbFTP = new System.Windows.Forms.CheckBox();
            this.dgvLimits = new System.Windows.Forms.DataGridView();
            this.lvl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Limit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lvTimes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label17 = new System.Windows.Forms.Label();
            this.nudLVL = new System.Windows.Forms.NumericUpDown();
            this.btnRem = new System.Windows.Forms.Button();
            this.btnChange = new System.Windows.Forms.Button();
            this.gbAutoGen = new System.Windows.Forms.GroupBox();
            this.cbAutoGenFS = new System.Windows.Forms.CheckBox();
            this.cbAutoGenFTP = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.nudAutoGenLvl = new System.Windows.Forms.NumericUpDown();
            this.cbClearOldPeriods = new System.Windows.Forms.CheckBox();
            this.btnAutoGen = new System.Windows.Forms.Button();
            this.txtTimecounts = new System.Windows.Forms.TextBox();
            this.dtpTimespan = new System.Windows.Forms.DateTimePicker();
            this.rbTimecounts = new System.Windows.Forms.RadioButton();
            this.rbTimespan = new System.Windows.Forms.RadioButton();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.cbIncType = new System.Windows.Forms.ComboBox();
            this.txtInc = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnAddTime = new System.Windows.Forms.Button();
            this.dtp0 = new System.Windows.Forms.DateTimePicker();
            this.ep1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tt1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbConnectInfo.SuspendLayout();
            this.nudFbPort.BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLimits)).BeginInit();
            this.nudLVL.BeginInit();
            this.gbAutoGen.SuspendLayout();
            this.nudAutoGenLvl.BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ep1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(594, 331);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.gbConnectInfo);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(586, 305);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Информация за базата";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtAlias);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(6, 166);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(575, 43);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Допълнителни настройки";
            // 
            // txtAlias
            // 
            this.txtAlias.Location = new System.Drawing.Point(227, 13);
            this.txtAlias.Name = "txtAlias";
            this.txtAlias.Size = new System.Drawing.Size(143, 20);
            this.txtAlias.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(215, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Име, под което да се създават архивите";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnTryLogin);
            this.groupBox1.Controls.Add(this.btnBrowseLocal);
            this.groupBox1.Controls.Add(this.cbKnownDatabases);
            this.groupBox1.Location = new System.Drawing.Point(6, 112);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(575, 48);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Избор на база данни на сървъра";
            // 
            // btnTryLogin
            // 
            this.btnTryLogin.Image = global::Insanity.Properties.Resources.GoToNextHS;
            this.btnTryLogin.Location = new System.Drawing.Point(537, 19);
            this.btnTryLogin.Name = "btnTryLogin";
            this.btnTryLogin.Size = new System.Drawing.Size(32, 21);
            this.btnTryLogin.TabIndex = 10;
            this.tt1.SetToolTip(this.btnTryLogin, "Прави опит да извлече статистика за база данни на посоченото место (сървър, потре" +
        "бителско име, парола, път).");
            this.btnTryLogin.UseVisualStyleBackColor = true;
            this.btnTryLogin.Click += new System.EventHandler(this.btnTryLogin_Click);
            // 
            // btnBrowseLocal
            // 
            this.btnBrowseLocal.Image = global::Insanity.Properties.Resources.FolderOpened_16x16;
            this.btnBrowseLocal.Location = new System.Drawing.Point(499, 19);
            this.btnBrowseLocal.Name = "btnBrowseLocal";
            this.btnBrowseLocal.Size = new System.Drawing.Size(32, 21);
            this.btnBrowseLocal.TabIndex = 6;
            this.btnBrowseLocal.UseVisualStyleBackColor = true;
            this.btnBrowseLocal.Click += new System.EventHandler(this.btnBrowseLocal_Click);
            // 
            // cbKnownDatabases
            // 
            this.cbKnownDatabases.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbKnownDatabases.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.cbKnownDatabases.FormattingEnabled = true;
            this.cbKnownDatabases.Location = new System.Drawing.Point(9, 19);
            this.cbKnownDatabases.Name = "cbKnownDatabases";
            this.cbKnownDatabases.Size = new System.Drawing.Size(484, 21);
            this.cbKnownDatabases.TabIndex = 0;
            this.cbKnownDatabases.DropDown += new System.EventHandler(this.cbKnownDatabases_DropDown);
            // 
            // gbConnectInfo
            // 
            this.gbConnectInfo.Controls.Add(this.txtFbPass);
            this.gbConnectInfo.Controls.Add(this.label4);
            this.gbConnectInfo.Controls.Add(this.txtFbUser);
            this.gbConnectInfo.Controls.Add(this.label3);
            this.gbConnectInfo.Controls.Add(this.nudFbPort);
            this.gbConnectInfo.Controls.Add(this.label2);
            this.gbConnectInfo.Controls.Add(this.rbFbRemote);
            this.gbConnectInfo.Controls.Add(this.txtFbServer);
            this.gbConnectInfo.Controls.Add(this.rbFbLocalConnection);
            this.gbConnectInfo.Controls.Add(this.label1);
            this.gbConnectInfo.Location = new System.Drawing.Point(6, 31);
            this.gbConnectInfo.Name = "gbConnectInfo";
            this.gbConnectInfo.Size = new System.Drawing.Size(575, 75);
            this.gbConnectInfo.TabIndex = 3;
            this.gbConnectInfo.TabStop = false;
            this.gbConnectInfo.Text = "Свързване към сървърът";
            // 
            // txtFbPass
            // 
            this.txtFbPass.Location = new System.Drawing.Point(306, 43);
            this.txtFbPass.Name = "txtFbPass";
            this.txtFbPass.PasswordChar = '*';
            this.txtFbPass.Size = new System.Drawing.Size(142, 20);
            this.txtFbPass.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(255, 46);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Парола";
            // 
            // txtFbUser
            // 
            this.txtFbUser.Location = new System.Drawing.Point(120, 43);
            this.txtFbUser.Name = "txtFbUser";
            this.txtFbUser.Size = new System.Drawing.Size(129, 20);
            this.txtFbUser.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(108, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Потребителско име";
            // 
            // nudFbPort
            // 
            this.nudFbPort.Location = new System.Drawing.Point(518, 20);
            this.nudFbPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudFbPort.Minimum = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            this.nudFbPort.Name = "nudFbPort";
            this.nudFbPort.Size = new System.Drawing.Size(51, 20);
            this.nudFbPort.TabIndex = 5;
            this.nudFbPort.Value = new decimal(new int[] {
            3050,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(480, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Порт";
            // 
            // rbFbRemote
            // 
            this.rbFbRemote.AutoSize = true;
            this.rbFbRemote.Location = new System.Drawing.Point(177, 20);
            this.rbFbRemote.Name = "rbFbRemote";
            this.rbFbRemote.Size = new System.Drawing.Size(72, 17);
            this.rbFbRemote.TabIndex = 3;
            this.rbFbRemote.Text = "На адрес";
            this.rbFbRemote.UseVisualStyleBackColor = true;
            // 
            // txtFbServer
            // 
            this.txtFbServer.Enabled = false;
            this.txtFbServer.Location = new System.Drawing.Point(255, 19);
            this.txtFbServer.Name = "txtFbServer";
            this.txtFbServer.Size = new System.Drawing.Size(193, 20);
            this.txtFbServer.TabIndex = 1;
            // 
            // rbFbLocalConnection
            // 
            this.rbFbLocalConnection.AutoSize = true;
            this.rbFbLocalConnection.Checked = true;
            this.rbFbLocalConnection.Location = new System.Drawing.Point(102, 20);
            this.rbFbLocalConnection.Name = "rbFbLocalConnection";
            this.rbFbLocalConnection.Size = new System.Drawing.Size(69, 17);
            this.rbFbLocalConnection.TabIndex = 2;
            this.rbFbLocalConnection.TabStop = true;
            this.rbFbLocalConnection.Text = "Локално";
            this.rbFbLocalConnection.UseVisualStyleBackColor = true;
            this.rbFbLocalConnection.CheckedChanged += new System.EventHandler(this.rbFbLocalConnection_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Сървър";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.cbFS);
            this.tabPage2.Controls.Add(this.cbFTP);
            this.tabPage2.Controls.Add(this.dgvLimits);
            this.tabPage2.Controls.Add(this.lvTimes);
            this.tabPage2.Controls.Add(this.label17);
            this.tabPage2.Controls.Add(this.nudLVL);
            this.tabPage2.Controls.Add(this.btnRem);
            this.tabPage2.Controls.Add(this.btnChange);
            this.tabPage2.Controls.Add(this.gbAutoGen);
            this.tabPage2.Controls.Add(this.cbIncType);
            this.tabPage2.Controls.Add(this.txtInc);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.btnAddTime);
            this.tabPage2.Controls.Add(this.dtp0);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(586, 305);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "График";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // cbFS
            // 
            this.cbFS.AutoSize = true;
            this.cbFS.Location = new System.Drawing.Point(134, 252);
            this.cbFS.Name = "cbFS";
            this.cbFS.Size = new System.Drawing.Size(39, 17);
            this.cbFS.TabIndex = 18;
            this.cbFS.Text = "FS";
            this.cbFS.UseVisualStyleBackColor = true;
            // 
            // cbFTP
            // 
            this.cbFTP.AutoSize = true;
            this.cbFTP.Location = new System.Drawing.Point(82, 252);
            this.cbFTP.Name = "cbFTP";
            this.cbFTP.Size = new System.Drawing.Size(46, 17);
            this.cbFTP.TabIndex = 17;
            this.cbFTP.Text = "FTP";
            this.cbFTP.UseVisualStyleBackColor = true;
            // 
            // dgvLimits
            // 
            this.dgvLimits.AllowUserToAddRows = false;
            this.dgvLimits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLimits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.lvl,
            this.Limit});
            this.dgvLimits.Location = new System.Drawing.Point(248, 24);
            this.dgvLimits.MultiSelect = false;
            this.dgvLimits.Name = "dgvLimits";
            this.dgvLimits.RowHeadersVisible = false;
            this.dgvLimits.Size = new System.Drawing.Size(137, 108);
            this.dgvLimits.TabIndex = 25;
            // 
            // lvl
            // 
            this.lvl.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.lvl.FillWeight = 45F;
            this.lvl.HeaderText = "Ниво";
            this.lvl.Name = "lvl";
            this.lvl.ReadOnly = true;
            this.lvl.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.lvl.Width = 45;
            // 
            // Limit
            // 
            this.Limit.FillWeight = 70F;
            this.Limit.HeaderText = "Лимит";
            this.Limit.MaxInputLength = 5;
            this.Limit.Name = "Limit";
            this.Limit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Limit.Width = 70;
            // 
            // lvTimes
            // 
            this.lvTimes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.lvTimes.FullRowSelect = true;
            this.lvTimes.GridLines = true;
            this.lvTimes.Location = new System.Drawing.Point(13, 5);
            this.lvTimes.MultiSelect = false;
            this.lvTimes.Name = "lvTimes";
            this.lvTimes.Size = new System.Drawing.Size(226, 228);
            this.lvTimes.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvTimes.TabIndex = 15;
            this.lvTimes.UseCompatibleStateImageBehavior = false;
            this.lvTimes.View = System.Windows.Forms.View.Details;
            this.lvTimes.SelectedIndexChanged += new System.EventHandler(this.lvTimes_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Час";
            this.columnHeader1.Width = 93;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Ниво";
            this.columnHeader2.Width = 43;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "FTP";
            this.columnHeader3.Width = 36;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "FS";
            this.columnHeader4.Width = 30;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(169, 253);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(33, 13);
            this.label17.TabIndex = 29;
            this.label17.Text = "Ниво";
            // 
            // nudLVL
            // 
            this.nudLVL.Location = new System.Drawing.Point(208, 249);
            this.nudLVL.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudLVL.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudLVL.Name = "nudLVL";
            this.nudLVL.Size = new System.Drawing.Size(31, 20);
            this.nudLVL.TabIndex = 19;
            this.nudLVL.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // btnRem
            // 
            this.btnRem.Location = new System.Drawing.Point(175, 275);
            this.btnRem.Name = "btnRem";
            this.btnRem.Size = new System.Drawing.Size(64, 20);
            this.btnRem.TabIndex = 22;
            this.btnRem.Text = "&Изтрии";
            this.btnRem.UseVisualStyleBackColor = true;
            this.btnRem.Click += new System.EventHandler(this.btnRem_Click);
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(96, 275);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(64, 20);
            this.btnChange.TabIndex = 21;
            this.btnChange.Text = "&Смени";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // gbAutoGen
            // 
            this.gbAutoGen.Controls.Add(this.cbAutoGenFS);
            this.gbAutoGen.Controls.Add(this.cbAutoGenFTP);
            this.gbAutoGen.Controls.Add(this.label18);
            this.gbAutoGen.Controls.Add(this.nudAutoGenLvl);
            this.gbAutoGen.Controls.Add(this.cbClearOldPeriods);
            this.gbAutoGen.Controls.Add(this.btnAutoGen);
            this.gbAutoGen.Controls.Add(this.txtTimecounts);
            this.gbAutoGen.Controls.Add(this.dtpTimespan);
            this.gbAutoGen.Controls.Add(this.rbTimecounts);
            this.gbAutoGen.Controls.Add(this.rbTimespan);
            this.gbAutoGen.Controls.Add(this.dtpEnd);
            this.gbAutoGen.Controls.Add(this.dtpStart);
            this.gbAutoGen.Location = new System.Drawing.Point(241, 138);
            this.gbAutoGen.Name = "gbAutoGen";
            this.gbAutoGen.Size = new System.Drawing.Size(302, 157);
            this.gbAutoGen.TabIndex = 24;
            this.gbAutoGen.TabStop = false;
            // 
            // cbAutoGenFS
            // 
            this.cbAutoGenFS.AutoSize = true;
            this.cbAutoGenFS.Location = new System.Drawing.Point(178, 94);
            this.cbAutoGenFS.Name = "cbAutoGenFS";
            this.cbAutoGenFS.Size = new System.Drawing.Size(39, 17);
            this.cbAutoGenFS.TabIndex = 21;
            this.cbAutoGenFS.Text = "FS";
            this.cbAutoGenFS.UseVisualStyleBackColor = true;
            // 
            // cbAutoGenFTP
            // 
            this.cbAutoGenFTP.AutoSize = true;
            this.cbAutoGenFTP.Location = new System.Drawing.Point(126, 94);
            this.cbAutoGenFTP.Name = "cbAutoGenFTP";
            this.cbAutoGenFTP.Size = new System.Drawing.Size(46, 17);
            this.cbAutoGenFTP.TabIndex = 20;
            this.cbAutoGenFTP.Text = "FTP";
            this.cbAutoGenFTP.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(223, 96);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(33, 13);
            this.label18.TabIndex = 9;
            this.label18.Text = "Ниво";
            // 
            // nudAutoGenLvl
            // 
            this.nudAutoGenLvl.Location = new System.Drawing.Point(265, 94);
            this.nudAutoGenLvl.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudAutoGenLvl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudAutoGenLvl.Name = "nudAutoGenLvl";
            this.nudAutoGenLvl.Size = new System.Drawing.Size(31, 20);
            this.nudAutoGenLvl.TabIndex = 22;
            this.nudAutoGenLvl.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // cbClearOldPeriods
            // 
            this.cbClearOldPeriods.AutoSize = true;
            this.cbClearOldPeriods.Location = new System.Drawing.Point(9, 94);
            this.cbClearOldPeriods.Name = "cbClearOldPeriods";
            this.cbClearOldPeriods.Size = new System.Drawing.Size(111, 17);
            this.cbClearOldPeriods.TabIndex = 19;
            this.cbClearOldPeriods.Text = "Изчис&ти старите";
            this.cbClearOldPeriods.UseVisualStyleBackColor = true;
            // 
            // btnAutoGen
            // 
            this.btnAutoGen.Location = new System.Drawing.Point(7, 120);
            this.btnAutoGen.Name = "btnAutoGen";
            this.btnAutoGen.Size = new System.Drawing.Size(289, 31);
            this.btnAutoGen.TabIndex = 23;
            this.btnAutoGen.Text = "&Автоматично генериране на периоди";
            this.btnAutoGen.UseVisualStyleBackColor = true;
            this.btnAutoGen.Click += new System.EventHandler(this.btnAutoGen_Click);
            // 
            // txtTimecounts
            // 
            this.txtTimecounts.Enabled = false;
            this.txtTimecounts.Location = new System.Drawing.Point(159, 68);
            this.txtTimecounts.Name = "txtTimecounts";
            this.txtTimecounts.Size = new System.Drawing.Size(137, 20);
            this.txtTimecounts.TabIndex = 18;
            // 
            // dtpTimespan
            // 
            this.dtpTimespan.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTimespan.Location = new System.Drawing.Point(9, 68);
            this.dtpTimespan.Name = "dtpTimespan";
            this.dtpTimespan.ShowUpDown = true;
            this.dtpTimespan.Size = new System.Drawing.Size(137, 20);
            this.dtpTimespan.TabIndex = 17;
            this.dtpTimespan.Value = new System.DateTime(2007, 7, 6, 1, 0, 0, 0);
            // 
            // rbTimecounts
            // 
            this.rbTimecounts.AutoSize = true;
            this.rbTimecounts.Location = new System.Drawing.Point(159, 46);
            this.rbTimecounts.Name = "rbTimecounts";
            this.rbTimecounts.Size = new System.Drawing.Size(95, 17);
            this.rbTimecounts.TabIndex = 16;
            this.rbTimecounts.Text = "Бро&й периоди";
            this.rbTimecounts.UseVisualStyleBackColor = true;
            // 
            // rbTimespan
            // 
            this.rbTimespan.AutoSize = true;
            this.rbTimespan.Checked = true;
            this.rbTimespan.Location = new System.Drawing.Point(9, 46);
            this.rbTimespan.Name = "rbTimespan";
            this.rbTimespan.Size = new System.Drawing.Size(101, 17);
            this.rbTimespan.TabIndex = 15;
            this.rbTimespan.TabStop = true;
            this.rbTimespan.Text = "П&рез интервал";
            this.rbTimespan.UseVisualStyleBackColor = true;
            this.rbTimespan.CheckedChanged += new System.EventHandler(this.rbTimespan_CheckedChanged);
            // 
            // dtpEnd
            // 
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEnd.Location = new System.Drawing.Point(159, 20);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.ShowUpDown = true;
            this.dtpEnd.Size = new System.Drawing.Size(137, 20);
            this.dtpEnd.TabIndex = 14;
            this.dtpEnd.Value = new System.DateTime(2007, 7, 6, 23, 59, 59, 0);
            // 
            // dtpStart
            // 
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStart.Location = new System.Drawing.Point(9, 20);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.ShowUpDown = true;
            this.dtpStart.Size = new System.Drawing.Size(137, 20);
            this.dtpStart.TabIndex = 13;
            this.dtpStart.Value = new System.DateTime(2007, 7, 6, 0, 0, 0, 0);
            // 
            // cbIncType
            // 
            this.cbIncType.FormattingEnabled = true;
            this.cbIncType.Items.AddRange(new object[] {
            "%",
            "B",
            "KB",
            "MB"});
            this.cbIncType.Location = new System.Drawing.Point(464, 23);
            this.cbIncType.Name = "cbIncType";
            this.cbIncType.Size = new System.Drawing.Size(57, 21);
            this.cbIncType.TabIndex = 28;
            this.cbIncType.Text = "%";
            // 
            // txtInc
            // 
            this.txtInc.Location = new System.Drawing.Point(406, 24);
            this.txtInc.Name = "txtInc";
            this.txtInc.Size = new System.Drawing.Size(52, 20);
            this.txtInc.TabIndex = 27;
            this.txtInc.Text = "2";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(406, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(118, 13);
            this.label8.TabIndex = 26;
            this.label8.Text = "О&чаквано нарастване";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(245, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(105, 13);
            this.label6.TabIndex = 23;
            this.label6.Text = "&Предоставено (MB)";
            // 
            // btnAddTime
            // 
            this.btnAddTime.Location = new System.Drawing.Point(9, 275);
            this.btnAddTime.Name = "btnAddTime";
            this.btnAddTime.Size = new System.Drawing.Size(67, 20);
            this.btnAddTime.TabIndex = 20;
            this.btnAddTime.Text = "&Добави";
            this.btnAddTime.UseVisualStyleBackColor = true;
            this.btnAddTime.Click += new System.EventHandler(this.btnAddTime_Click);
            // 
            // dtp0
            // 
            this.dtp0.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp0.Location = new System.Drawing.Point(9, 249);
            this.dtp0.Name = "dtp0";
            this.dtp0.ShowUpDown = true;
            this.dtp0.Size = new System.Drawing.Size(67, 20);
            this.dtp0.TabIndex = 16;
            // 
            // ep1
            // 
            this.ep1.ContainerControl = this;
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::Insanity.Properties.Resources.delete_16x16;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(531, 345);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 22);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Отказ";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Image = global::Insanity.Properties.Resources.CheckmarkGreen_16x16;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.Location = new System.Drawing.Point(437, 345);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 22);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "&Запис";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // BackUpConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 376);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tabControl1);
            this.MaximumSize = new System.Drawing.Size(619, 410);
            this.MinimumSize = new System.Drawing.Size(619, 410);
            this.Name = "BackUpConfigForm";
            this.ShowInTaskbar = false;
            this.Text = "Създаване на конфигурация за архивиране";
            this.Load += new System.EventHandler(this.BackUpConfigForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.gbConnectInfo.ResumeLayout(false);
            this.gbConnectInfo.PerformLayout();
            this.nudFbPort.EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLimits)).EndInit();
            this.nudLVL.EndInit();
            this.gbAutoGen.ResumeLayout(false);
            this.gbAutoGen.PerformLayout();
            this.nudAutoGenLvl.EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ep1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Full path of the configuration's key under HKEY_LOCAL_MACHINE, read by Load and written
        /// by Save.
        /// </summary>
        private readonly string TheKeyName = "";

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="RegKeyName">Път до регистри към конфигурацията</param>
        public BackUpConfigForm(string RegKeyName)
        {
            // Only stored here; the registry is not touched until the Load event.
            TheKeyName = RegKeyName;
            InitializeComponent();
        }

        /// <summary>
        /// Switches between local and remote connection, enabling the controls that fit the mode
        /// and limiting which backup levels can be picked.
        /// </summary>
        private void rbFbLocalConnection_CheckedChanged(object sender, EventArgs e)
        {
            if (rbFbLocalConnection.Checked)
            {
                txtFbServer.Enabled = false;
                ep1.SetError(txtFbServer, "");
                btnBrowseLocal.Enabled = true;
                // A local database is a file on this machine, so the path box completes from the
                // file system.
                cbKnownDatabases.AutoCompleteSource = AutoCompleteSource.FileSystem;

                // The value is set to -1 before Maximum changes, so it is inside the range
                // whatever the maximum becomes.
                nudLVL.Value = -1;
                nudLVL.Maximum = 4;
                nudAutoGenLvl.Value = -1;
                nudAutoGenLvl.Maximum = 4;

                // Load decides the mode by comparing the server text with this exact string, so
                // local mode round-trips through Save.
                txtFbServer.Text = "127.0.0.1";
            }
            else
            {
                txtFbServer.Enabled = true;
                btnBrowseLocal.Enabled = false;

                // A remote path cannot be browsed, so completion uses the names filled in by the
                // server query.
                cbKnownDatabases.AutoCompleteSource = AutoCompleteSource.ListItems;

                nudLVL.Value = -1;
                // With both value and maximum at -1, remote configurations can only use level -1.
                nudLVL.Maximum = -1;
                nudAutoGenLvl.Value = -1;
                nudAutoGenLvl.Maximum = -1;
            }
        }

        /// <summary>
        /// Lists the databases the server reports, opens the one named in the path box, shows its
        /// statistics and warns about server or on-disk structure versions too old for nbackup.
        /// </summary>
        private void btnTryLogin_Click(object sender, EventArgs e)
        {
            try
            {
                FbConnectionStringBuilder csBuilder = new FbConnectionStringBuilder();
                csBuilder.DataSource = txtFbServer.Text;
                csBuilder.Port = (int)nudFbPort.Value;
                csBuilder.UserID = txtFbUser.Text;
                csBuilder.Password = txtFbPass.Text;
                // Pooling is off, so closing the connection ends it rather than leaving it held in
                // a pool.
                csBuilder.Pooling = false;

                FbServerProperties fbServInfo = new FbServerProperties();

                // Cleared before the query, so if the query fails the list stays empty instead of
                // showing an older server's names.
                cbKnownDatabases.Items.Clear();

                fbServInfo.ConnectionString = csBuilder.ConnectionString;

                foreach (string s in fbServInfo.GetDatabasesInfo().Databases)
                {
                    cbKnownDatabases.Items.Add(s);
                }

                // The database to open is whatever text is in the box, typed or picked, not
                // necessarily one of the names just listed.
                csBuilder.Database = cbKnownDatabases.Text;

                using (FbConnection Connect = new FbConnection(csBuilder.ConnectionString))
                {
                    Connect.Open();
                    FbDatabaseInfo info = new FbDatabaseInfo(Connect);
                    // The placeholders are not in argument order: {10} is the page size and {11}
                    // the sweep interval, matching the argument list below.
                    string s = string.Format("Базата е с физическа версия {0}.{1}\nРазмерът на страницата е {10}\nРазмер в страници : {2}\nНай-стара транзакция : {3}\n" +
                        "Най-стара интересна транзакция : {4}\nСледваща транзакция : {5}\nВ момента има {6} активни потребителя и {7} активни транзакции\n" +
                        "Върху базата са извършени {8} четения и {9} записа\nБазата се прочиства на интервал : {11}\nВ момента базата заема {12} от системната памет",
                            info.GetOdsVersion().ToString(),
                            info.GetOdsMinorVersion().ToString(),
                            info.GetDatabaseSizeInPages().ToString(),
                            info.GetOldestTransaction().ToString(),
                            info.GetOldestActiveTransaction().ToString(),
                            info.GetNextTransaction().ToString(),
                            info.GetActiveUsers().Count.ToString(),
                            info.GetActiveTransactionsCount().ToString(),
                            info.GetReads().ToString(),
                            info.GetWrites().ToString(),
                            info.GetPageSize().ToString(),
                            info.GetSweepInterval().ToString(),
                            lannoLio.Formats.AbsSize(info.GetCurrentMemory()));
                    MessageBox.Show(this, s, info.GetServerVersion() + " " + info.GetServerClass(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    // Reads major and minor from the server version text; a text containing
                    // V2.0.x.y gives major 2 and minor 0, which takes the upgrade-advice branch
                    // below. Without a match no version warning is shown.
                    Match m = Regex.Match(info.GetServerVersion(), @"V(\d)\.(\d)\.(\d)\.(\d+)");

                    if (m.Success)
                    {
                        // A major version below 2 gets only the nbackup warning; the on-disk
                        // structure checks below run only for major 2 and above.
                        if (int.Parse(m.Groups[1].Value) < 2)
                        {
                            MessageBox.Show(this, "Използвате стара версия на Firebird, която не позволява използването на nbackup!\nАко желаете тази функционалност - моля обновете версия на Firebird",
                                "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            if (int.Parse(m.Groups[1].Value) == 2 && int.Parse(m.Groups[2].Value) < 1)
                            {
                                MessageBox.Show(this, "Използвате стара версия на Firebird. Ако нямате основателна причина, моля обновете до 2.1.0 или по-нова!",
                                    "Има по-нова версия на Firebird!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }

                            // On-disk structure below 11 blocks nbackup; 11.0 gets only a softer
                            // advice to rebuild.
                            if (info.GetOdsVersion() < 11)
                            {
                                MessageBox.Show(this, "Физическата версия на базата е по-малка от 11!\nМоля извършете дефрагментиране, ако желаете да използвате nbackup.exe!",
                                    "Важно", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            }
                            else if (info.GetOdsVersion() == 11 && info.GetOdsMinorVersion() < 1)
                            {
                                MessageBox.Show(this, "Физическата версия на базата е по-малка от 11.1!\nМоля извършете дефрагментиране!",
                                    "Важно", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            }
                        }
                    }

                    // The using block would also close the connection; an exception before this
                    // point still disposes it.
                    Connect.Close();
                }
            }
            catch
            {
                // Any failure, from listing databases to the version checks, ends here with this
                // one message.
                MessageBox.Show(this, "Не успях да проверя версията на сървъра!", "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnAutoGen_Click(object sender, EventArgs e)
        {
            // AutoGen runs on a worker thread, and the group box is disabled until it finishes.
            // AutoGen turns it back on in finally, whether it generated times or not.
            Thread t = new Thread(new ThreadStart(AutoGen));
            // Disabled before the thread starts, so a second click cannot start a parallel run.
            gbAutoGen.Enabled = false;
            t.Start();
        }

        private void btnAddTime_Click(object sender, EventArgs e)
        {
            // The time text is the item key, so a second entry at an existing time is silently
            // ignored; use Change to edit it.
            if (lvTimes.Items.ContainsKey(dtp0.Value.ToString("HH:mm:ss")))
                return;
            ListViewItem lvi = lvTimes.Items.Add(dtp0.Value.ToString("HH:mm:ss"));
                lvi.SubItems.Add(nudLVL.Value.ToString());
                lvi.SubItems.Add(cbFTP.Checked ? "1" : "0");
                lvi.SubItems.Add(cbFS.Checked ? "1" : "0");
                // Name becomes the key used by ContainsKey and IndexOfKey.
                lvi.Name = lvi.Text;
            // Keeps the list in time order, which is the order Save writes the entries in.
            SortTimes();
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            // If an entry already exists at the picker's time, that entry is edited. Otherwise the
            // selected entry is retimed, and its key follows the new time.
            int i = lvTimes.Items.IndexOfKey(dtp0.Value.ToString("HH:mm:ss"));
            // IndexOfKey finds the item whose Name equals the picker's time.
            if (i == -1)
            {
                if (lvTimes.SelectedIndices.Count == 0)
                    return;
                else
                    i = lvTimes.SelectedIndices[0];
            }
            // Every column is overwritten from the editor controls.
            ListViewItem lvi = lvTimes.Items[i];
                lvi.SubItems[0].Text = dtp0.Value.ToString("HH:mm:ss");
                lvi.SubItems[1].Text = nudLVL.Value.ToString();
                lvi.SubItems[2].Text = cbFTP.Checked ? "1" : "0";
                lvi.SubItems[3].Text = cbFS.Checked ? "1" : "0";
                // The key must follow the text, or later lookups by the new time would miss this
                // entry.
                lvi.Name = lvi.Text;
            SortTimes();
        }

        private void btnRem_Click(object sender, EventArgs e)
        {
            // The list allows a single selection, so only the first selected index matters.
            if (lvTimes.SelectedIndices.Count <= 0)
                return;
            lvTimes.Items.RemoveAt(lvTimes.SelectedIndices[0]);
        }

        /// <summary>
        /// Fills the schedule with evenly spaced times between the start and end pickers, using a
        /// fixed step or a step derived from a period count.
        /// </summary>
        private void AutoGen()
        {
            // The list and the pickers belong to the UI thread, so the work is marshalled there.
            if (this.InvokeRequired)
            {
                // Invoke blocks the worker thread until the UI-thread call returns, so the whole
                // generation runs on the UI thread.
                this.Invoke(new VoidCallback(AutoGen));
                return;
            }
            try
            {
                // BeginUpdate stops the list repainting for each added item; the matching
                // EndUpdate is in finally.
                lvTimes.BeginUpdate();
                TimeSpan ts;
                if (rbTimecounts.Checked)
                {
                    // This early return, like the others in try, still runs finally, so the group
                    // box is enabled again.
                    if (txtTimecounts.Text.Length == 0)
                        return;
                    ts = dtpEnd.Value - dtpStart.Value;
                    // Example: start 00:00:00, end 23:59:59, count 4 gives 86399000 / 4 = 21599750
                    // ms, so the loop writes 00:00:00, 05:59:59, 11:59:59 and 17:59:59 and stops
                    // at 23:59:59. Non-numeric text makes int.Parse throw into the empty catch.
                    ts = TimeSpan.FromMilliseconds(ts.TotalMilliseconds / int.Parse(txtTimecounts.Text));
                }
                else
                {
                    // The time of day shown in the picker is used as the step length. For example,
                    // 01:00:00 means one hour.
                    ts = TimeSpan.Parse(dtpTimespan.Value.ToLongTimeString());
                }
                // A step that is not positive would never advance the loop.
                if (ts <= TimeSpan.Zero)
                    return;

                // Without this option, generated times are merged into the existing list.
                if (cbClearOldPeriods.Checked)
                    lvTimes.Items.Clear();
                string s;
                ListViewItem lvi = null;
                int i = -1;
                // The end time itself is excluded, since the test is strictly less than.
                for (DateTime dt = dtpStart.Value; dt < dtpEnd.Value; dt += ts)
                {
                    s = dt.ToString("HH:mm:ss");
                    i = lvTimes.Items.IndexOfKey(s);
                    if (i == -1)
                    {
                        lvi = lvTimes.Items.Add(dt.ToString("HH:mm:ss"));
                        lvi.SubItems.Add(nudAutoGenLvl.Value.ToString());
                        lvi.SubItems.Add(cbAutoGenFTP.Checked ? "1" : "0");
                        lvi.SubItems.Add(cbAutoGenFS.Checked ? "1" : "0");
                        lvi.Name = lvi.Text;
                    }
                    else
                    {
                        lvi = lvTimes.Items[i];
                        // The lower level wins: an existing level 3 with generator level 1 becomes
                        // 1, while an existing 0 stays 0.
                        if (int.Parse(lvi.SubItems[1].Text) > nudAutoGenLvl.Value)
                            lvi.SubItems[1].Text = nudAutoGenLvl.Value.ToString();
                        // Unlike the level, the flags are replaced outright by the generator's
                        // settings.
                        lvi.SubItems[2].Text = cbAutoGenFTP.Checked ? "1" : "0";
                        lvi.SubItems[3].Text = cbAutoGenFS.Checked ? "1" : "0";
                    }
                }
            }
            catch
            {
            }
            finally
            {
                gbAutoGen.Enabled = true;
                lvTimes.EndUpdate();
                SortTimes();
            }
        }

        /// <summary>
        /// Used by AutoGen and SortTimes to call themselves again on the UI thread through Invoke.
        /// </summary>
        private delegate void VoidCallback();

        private void SortTimes()
        {
            // SortTimes may be called from the AutoGen thread, so it marshals the sort to the UI
            // thread.
            if (this.InvokeRequired)
            {
                VoidCallback vc = new VoidCallback(SortTimes);
                this.Invoke(vc);
            }
            else
            {
                // With Sorting set to Ascending the list compares item text; zero-padded HH:mm:ss
                // text sorts in the same order as the times.
                lvTimes.Sort();
            }
        }

        /// <summary>
        /// Fills every control from the configuration key, using a default for each value that is
        /// missing.
        /// </summary>
        private void BackUpConfigForm_Load(object sender, EventArgs e)
        {
            // A missing key is created first, so opening it for writing below finds it.
            if (Registry.LocalMachine.OpenSubKey(TheKeyName, false) == null)
                Registry.LocalMachine.CreateSubKey(TheKeyName);

            using (RegistryKey Reg = Registry.LocalMachine.OpenSubKey(TheKeyName, true))
            {
                // Reaching this branch closes the form before any control is filled.
                if (Reg == null)
                {
                    MessageBox.Show(this, "Ключът в регистъра не съществува!\n(Тази грешка не би трябвало да е възможна)", "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    Close();
                    return;
                }

                string h = (string)Reg.GetValue("FbHost", "127.0.0.1");
                // The stored host may carry a port after a slash: "dbhost/3051" gives server
                // "dbhost" and port 3051. Text without a slash is all server, with port 3050.
                if (Regex.IsMatch(h, "^(\\S+)?/(\\d+)?$", RegexOptions.Compiled))
                {
                    Match m1 = Regex.Match(h, "^(\\S+)?/(\\d+)?$", RegexOptions.Compiled);
                    txtFbServer.Text = m1.Groups[1].Value;
                    nudFbPort.Value = int.Parse(m1.Groups[2].Value);
                }
                else
                {
                    txtFbServer.Text = h;
                    nudFbPort.Value = 3050;
                }

                // Setting rbFbRemote unchecks the local button and raises its CheckedChanged,
                // which enables the server box and pins the levels to -1.
                if (txtFbServer.Text.Equals("127.0.0.1"))
                    rbFbLocalConnection.Checked = true;
                else
                    rbFbRemote.Checked = true;

                txtFbUser.Text = (string)Reg.GetValue("FbUser", "SYSDBA");
                // Decrypted with the same key string that Save passes to EncryptStr.
                txtFbPass.Text = lannoLio.Security.DecryptStr((string)Reg.GetValue("FbPass", ""), "ENCRYPTION_KEY_PLACEHOLDER");

                // Without a stored path, "aton.fdb" is shown.
                cbKnownDatabases.Text = (string)Reg.GetValue("FbPath", "aton.fdb");

                h = (string)Reg.GetValue("BackupTimes", "n/a");
                if (!h.Equals("n/a"))
                {
                    int offset = 0;
                    int len = h.Length;
                    // Strings shorter than one 11-character entry are ignored.
                    if (len >= 11)
                    {
                        lvTimes.BeginUpdate();

                        // Each entry is 11 characters: 8 for HH:mm:ss, one digit for level plus
                        // one, then the FTP and FS flags. "02:00:00011" reads as 02:00:00, level
                        // -1, FTP on, FS on.
                        for (; offset < len; offset += 11)
                        {
                            ListViewItem lvi = lvTimes.Items.Add(h.Substring(offset, 8));
                            // Levels -1 to 4 are stored as digits 0 to 5, so each fits in one
                            // character; Save adds the 1 back.
                            lvi.SubItems.Add((int.Parse(h.Substring(offset + 8, 1)) - 1).ToString());
                            lvi.SubItems.Add(h[offset + 9].ToString());
                            lvi.SubItems.Add(h[offset + 10].ToString());
                            // Sets the key that the Add, Change and AutoGen lookups use.
                            lvi.Name = lvi.SubItems[0].Text;
                        }
                        lvTimes.EndUpdate();
                    }
                }
                txtAlias.Text = (string)Reg.GetValue("Alias", "backup");

                // Rows are added only up to six, since the grid does not let the user add rows.
                while (dgvLimits.RowCount < 6)
                    dgvLimits.Rows.Add();
                // Row 0 is level -1 and rows 1 to 5 are levels 0 to 4, matching the registry names
                // read below.
                dgvLimits[0, 0].Value = -1;
                dgvLimits[0, 1].Value = 0;
                dgvLimits[0, 2].Value = 1;
                dgvLimits[0, 3].Value = 2;
                dgvLimits[0, 4].Value = 3;
                dgvLimits[0, 5].Value = 4;

                // Stored in bytes, shown in megabytes by integer division: 209715200 shows as 200,
                // and a value under 1 MB shows as 0. The default is 100 MB.
                dgvLimits[1, 0].Value = (long.Parse(Reg.GetValue("AvailableSpace", 100 * 1048576).ToString()) / 1048576).ToString();

                dgvLimits[1, 1].Value = (long.Parse(Reg.GetValue("N_AvailableSpace0", 100 * 1048576).ToString()) / 1048576).ToString();

                dgvLimits[1, 2].Value = (long.Parse(Reg.GetValue("N_AvailableSpace1", 100 * 1048576).ToString()) / 1048576).ToString();

                dgvLimits[1, 3].Value = (long.Parse(Reg.GetValue("N_AvailableSpace2", 100 * 1048576).ToString()) / 1048576).ToString();

                dgvLimits[1, 4].Value = (long.Parse(Reg.GetValue("N_AvailableSpace3", 100 * 1048576).ToString()) / 1048576).ToString();

                dgvLimits[1, 5].Value = (long.Parse(Reg.GetValue("N_AvailableSpace4", 100 * 1048576).ToString()) / 1048576).ToString();

                // The growth amount and its unit, one of %, B, KB or MB from the combo list, are
                // kept as separate values.
                txtInc.Text = Reg.GetValue("ExpectedIncrease", 2).ToString();
                cbIncType.Text = Reg.GetValue("ExpectedIncreaseType", "%").ToString();
            }
        }

        /// <summary>
        /// Writes the form back to the configuration key once the alias is unique and the limits
        /// and growth are whole numbers, after the user confirms.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            using (RegistryKey Reg = Registry.LocalMachine.OpenSubKey("software\\callaren\\Insanity\\schedules", true))
            {
                string[] conf = Reg.GetSubKeyNames();
                foreach (string s in conf)
                {
                    // The configuration's own key is skipped by comparing full paths without
                    // regard to case, so keeping the same alias is allowed.
                    if (!(("software\\callaren\\Insanity\\schedules\\" + s).ToUpper().Equals(TheKeyName.ToUpper())))
                        using (RegistryKey reg2 = Registry.LocalMachine.OpenSubKey("software\\callaren\\Insanity\\schedules\\" + s, true))
                        {
                            // A sibling configuration without an Alias value counts as "aton"; the
                            // comparison ignores case.
                            if (((string)reg2.GetValue("Alias", "aton")).ToUpper().Equals(txtAlias.Text.ToUpper()))
                            {
                                MessageBox.Show(this, "Съществува конфигурация с такова име за архивиране!\nМоля посочете друго!",
                                    "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                return;
                            }
                        }
                }
            }

            // The limits and the growth are numbers; nothing is written until all of them are.
            long lLimit;
            int iInc;
            // Each of the six limit cells is checked, and the growth text is checked again on
            // every pass; the first failure stops the save with no registry writes.
            for (int n = 0; n < 6; n++)
                if (dgvLimits[1, n].Value == null || !long.TryParse(dgvLimits[1, n].Value.ToString(), out lLimit) || !int.TryParse(txtInc.Text, out iInc))
                {
                    MessageBox.Show(this, "Ограниченията и увеличението трябва да са цели числа!", "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }

            // The default button is No, so pressing Enter does not save.
            if (MessageBox.Show(this, "Желаете ли да запишете конфигурацията?", "Въпрос", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;
            if (Registry.LocalMachine.OpenSubKey(TheKeyName, false) == null)
                Registry.LocalMachine.CreateSubKey(TheKeyName);

            using (RegistryKey Reg = Registry.LocalMachine.OpenSubKey(TheKeyName, true))
            {
                // Written as "server/port", the shape Load's pattern splits apart again.
                Reg.SetValue("FbHost", txtFbServer.Text + "/" + nudFbPort.Value.ToString(), RegistryValueKind.String);
                Reg.SetValue("FbUser", txtFbUser.Text, RegistryValueKind.String);
                Reg.SetValue("FbPass", lannoLio.Security.EncryptStr(txtFbPass.Text, "ENCRYPTION_KEY_PLACEHOLDER"), RegistryValueKind.String);
                Reg.SetValue("FbPath", cbKnownDatabases.Text, RegistryValueKind.String);
                Reg.SetValue("Alias", txtAlias.Text, RegistryValueKind.String);

                // The megabyte figure from the grid is multiplied back to bytes and stored as a
                // QWord. The cells were checked to be numbers before anything was written.
                Reg.SetValue("AvailableSpace", long.Parse(dgvLimits[1, 0].Value.ToString()) * 1048576, RegistryValueKind.QWord);
                Reg.SetValue("N_AvailableSpace0", long.Parse(dgvLimits[1, 1].Value.ToString()) * 1048576, RegistryValueKind.QWord);
                Reg.SetValue("N_AvailableSpace1", long.Parse(dgvLimits[1, 2].Value.ToString()) * 1048576, RegistryValueKind.QWord);
                Reg.SetValue("N_AvailableSpace2", long.Parse(dgvLimits[1, 3].Value.ToString()) * 1048576, RegistryValueKind.QWord);
                Reg.SetValue("N_AvailableSpace3", long.Parse(dgvLimits[1, 4].Value.ToString()) * 1048576, RegistryValueKind.QWord);
                Reg.SetValue("N_AvailableSpace4", long.Parse(dgvLimits[1, 5].Value.ToString()) * 1048576, RegistryValueKind.QWord);

                // Already checked by TryParse above, so this Parse does not throw for the checked
                // text.
                Reg.SetValue("ExpectedIncrease", int.Parse(txtInc.Text), RegistryValueKind.DWord);
                Reg.SetValue("ExpectedIncreaseType", cbIncType.Text, RegistryValueKind.String);
                // Records the layout version of the values written here.
                Reg.SetValue("ConfigVer", 1, RegistryValueKind.DWord);

                string TimingCfg = "";
                for (int n = 0; n < lvTimes.Items.Count; n++)
                {
                    // Each entry is time, level plus one, FTP flag, FS flag, with no separator:
                    // 02:00:00 at level -1 with both flags on becomes "02:00:00011", the format
                    // Load reads back.
                    TimingCfg += lvTimes.Items[n].Text + (int.Parse(lvTimes.Items[n].SubItems[1].Text) + 1).ToString() + lvTimes.Items[n].SubItems[2].Text + lvTimes.Items[n].SubItems[3].Text;
                }
                Reg.SetValue("BackupTimes", TimingCfg, RegistryValueKind.String);
                // Flush commits the values to the registry before the dialog closes.
                Reg.Flush();
            }

            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog with nothing written.
            DialogResult = DialogResult.Cancel;
        }

        private void btnBrowseLocal_Click(object sender, EventArgs e)
        {
            // The button is also disabled in remote mode; this check covers a click that still
            // reaches the handler.
            if (rbFbRemote.Checked)
                return;

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            // The dialog accepts only an existing file, so the path box gets a real local path.
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.Filter = "Firebird Database(*.fdb)|*.fdb|Interbase Database(*.gdb)|*.gdb";
            ofd.RestoreDirectory = true;
            
            // Cancel leaves the current path untouched.
            if (ofd.ShowDialog() == DialogResult.Cancel)
                return;
            cbKnownDatabases.Text = ofd.FileName;
        }

        /// <summary>
        /// Copies the selected entry into the editor controls so Change can edit it.
        /// </summary>
        private void lvTimes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvTimes.SelectedItems.Count == 0)
                return;
            dtp0.Value = DateTime.Parse(lvTimes.SelectedItems[0].Text);
            // The stored level goes straight into the level picker, which in remote mode accepts
            // only -1.
            nudLVL.Value = int.Parse(lvTimes.SelectedItems[0].SubItems[1].Text);
            cbFTP.Checked = lvTimes.SelectedItems[0].SubItems[2].Text.Equals("1");
            cbFS.Checked = lvTimes.SelectedItems[0].SubItems[3].Text.Equals("1");
        }

        /// <summary>
        /// Only the control for the chosen mode is enabled; AutoGen reads the radio button, not
        /// which control is enabled.
        /// </summary>
        private void rbTimespan_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTimespan.Checked)
            {
                dtpTimespan.Enabled = true;
                txtTimecounts.Enabled = false;
            }
            else
            {
                dtpTimespan.Enabled = false;
                txtTimecounts.Enabled = true;
            }
        }

        /// <summary>
        /// Refreshes the database list from the server each time the list opens, so it reflects the
        /// current connection settings.
        /// </summary>
        private void cbKnownDatabases_DropDown(object sender, EventArgs e)
        {
            try
            {
                FbConnectionStringBuilder csBuilder = new FbConnectionStringBuilder();
                csBuilder.DataSource = txtFbServer.Text;
                csBuilder.Port = (int)nudFbPort.Value;
                csBuilder.UserID = txtFbUser.Text;
                csBuilder.Password = txtFbPass.Text;
                csBuilder.Pooling = false;

                FbServerProperties fbServInfo = new FbServerProperties();

                // If the server query fails after this clear, the empty catch leaves the list
                // empty and the typed text is kept.
                cbKnownDatabases.Items.Clear();

                fbServInfo.ConnectionString = csBuilder.ConnectionString;
                foreach (string s in fbServInfo.GetDatabasesInfo().Databases)
                {
                    cbKnownDatabases.Items.Add(s);
                }
            }
            catch
            {
            }
        }
    }
}
