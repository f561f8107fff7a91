/*
 * Builds a Windows Forms dialog that e-mails one backup file over SMTP, optionally unpacking a
 * .zip or .lzma source into a temp directory and recompressing it as ZIP or LZMA before attaching
 * it. SendMail_Load fills the sender, recipient, server, credentials and temp directory from a
 * registry key, and the checkbox and radio handlers enable just the controls that apply to the
 * current choice. btnSend_Click disables the form, runs all decompression and recompression
 * synchronously, then starts SendAsync. smtpC_SendCompleted reports the result, disposes the
 * message held in emailMessage, deletes temp files and closes the form. Between those two steps
 * the form stays disabled, and either the send-time catch or the completion handler re-enables it.
 */
#pragma warning disable 1591

namespace Insanity
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using KellermanSoftware.SharpZipWrapper;
    using System.Net.Mail;
    using Microsoft.Win32;
    using System.Net;
	using System.IO;
	using lannoLio;
	
    /// <summary>
    /// Summary description for SendMail.
    /// </summary>
    public class SendMail : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFrom;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbAuth;
        private System.Windows.Forms.TextBox txtPass;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnFBD;
		private System.Windows.Forms.TextBox txtTempDir;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox gbRecompression;
		private System.Windows.Forms.RadioButton rbNC;
		private System.Windows.Forms.RadioButton rbLZMA;
		private System.Windows.Forms.RadioButton rbZIP;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown nudZip;
		private System.Windows.Forms.GroupBox gbLZMA;
		private System.Windows.Forms.DomainUpDown dudLZMA_MF;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown nudLZMA_D;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown nudLZMA_PB;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.NumericUpDown nudLZMA_LPB;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.NumericUpDown nudLZMA_LCB;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.NumericUpDown nudLZMA_FB;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.NumericUpDown nudLZMA_CM;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ProgressBar pb1;
		// The message being sent, disposed once its send completes.
		private MailMessage emailMessage;
		private CheckBox cbSSL;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not when running
            // from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendMail));
			this.label1 = new System.Windows.Forms.Label();
			this.lblFile = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtTo = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbSSL = new System.Windows.Forms.CheckBox();
			this.txtPass = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cbAuth = new System.Windows.Forms.CheckBox();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtFrom = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnFBD = new System.Windows.Forms.Button();
			this.txtTempDir = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.gbRecompression = new System.Windows.Forms.GroupBox();
			this.rbNC = new System.Windows.Forms.RadioButton();
			this.rbLZMA = new System.Windows.Forms.RadioButton();
			this.rbZIP = new System.Windows.Forms.RadioButton();
			this.label8 = new System.Windows.Forms.Label();
			this.nudZip = new System.Windows.Forms.NumericUpDown();
			this.gbLZMA = new System.Windows.Forms.GroupBox();
			this.dudLZMA_MF = new System.Windows.Forms.DomainUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.nudLZMA_D = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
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
			this.pb1 = new System.Windows.Forms.ProgressBar();
			this.groupBox1.SuspendLayout();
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
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(36, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Файл";
			// 
			// lblFile
			// 
			this.lblFile.AutoSize = true;
			this.lblFile.Location = new System.Drawing.Point(54, 9);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(0, 13);
			this.lblFile.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 31);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Изпрати до";
			// 
			// txtTo
			// 
			this.txtTo.Location = new System.Drawing.Point(83, 28);
			this.txtTo.Name = "txtTo";
			this.txtTo.Size = new System.Drawing.Size(361, 20);
			this.txtTo.TabIndex = 3;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbSSL);
			this.groupBox1.Controls.Add(this.txtPass);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.txtUser);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.cbAuth);
			this.groupBox1.Controls.Add(this.txtServer);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.txtFrom);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Location = new System.Drawing.Point(12, 54);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 94);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Информация за изпращача";
			// 
			// cbSSL
			// 
			this.cbSSL.AutoSize = true;
			this.cbSSL.Enabled = false;
			this.cbSSL.Location = new System.Drawing.Point(179, 71);
			this.cbSSL.Name = "cbSSL";
			this.cbSSL.Size = new System.Drawing.Size(105, 17);
			this.cbSSL.TabIndex = 9;
			this.cbSSL.Text = "Използвай SSL";
			this.cbSSL.UseVisualStyleBackColor = true;
			// 
			// txtPass
			// 
			this.txtPass.Enabled = false;
			this.txtPass.Location = new System.Drawing.Point(303, 42);
			this.txtPass.Name = "txtPass";
			this.txtPass.PasswordChar = '*';
			this.txtPass.Size = new System.Drawing.Size(107, 20);
			this.txtPass.TabIndex = 8;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(252, 45);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(45, 13);
			this.label6.TabIndex = 7;
			this.label6.Text = "Парола";
			// 
			// txtUser
			// 
			this.txtUser.Enabled = false;
			this.txtUser.Location = new System.Drawing.Point(303, 19);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(107, 20);
			this.txtUser.TabIndex = 6;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(230, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(67, 13);
			this.label5.TabIndex = 5;
			this.label5.Text = "Потребител";
			// 
			// cbAuth
			// 
			this.cbAuth.AutoSize = true;
			this.cbAuth.Location = new System.Drawing.Point(9, 71);
			this.cbAuth.Name = "cbAuth";
			this.cbAuth.Size = new System.Drawing.Size(148, 17);
			this.cbAuth.TabIndex = 4;
			this.cbAuth.Text = "Сървърът изисква вход";
			this.cbAuth.UseVisualStyleBackColor = true;
			this.cbAuth.CheckedChanged += new System.EventHandler(this.cbAuth_CheckedChanged);
			// 
			// txtServer
			// 
			this.txtServer.Location = new System.Drawing.Point(58, 45);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(166, 20);
			this.txtServer.TabIndex = 3;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(46, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Сървър";
			// 
			// txtFrom
			// 
			this.txtFrom.Location = new System.Drawing.Point(58, 19);
			this.txtFrom.Name = "txtFrom";
			this.txtFrom.Size = new System.Drawing.Size(166, 20);
			this.txtFrom.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 22);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(38, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Адрес";
			// 
			// btnExit
			// 
			this.btnExit.Image = global::Insanity.Properties.Resources.delete_16x16;
			this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnExit.Location = new System.Drawing.Point(371, 413);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(73, 23);
			this.btnExit.TabIndex = 30;
			this.btnExit.Text = "&Отказ";
			this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnSend
			// 
			this.btnSend.Image = global::Insanity.Properties.Resources.OrangeArrow_16x16;
			this.btnSend.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSend.Location = new System.Drawing.Point(292, 413);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(73, 23);
			this.btnSend.TabIndex = 29;
			this.btnSend.Text = "&Започни";
			this.btnSend.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSend.UseVisualStyleBackColor = true;
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// btnFBD
			// 
			this.btnFBD.Image = ((System.Drawing.Image)(resources.GetObject("btnFBD.Image")));
			this.btnFBD.Location = new System.Drawing.Point(412, 224);
			this.btnFBD.Name = "btnFBD";
			this.btnFBD.Size = new System.Drawing.Size(32, 20);
			this.btnFBD.TabIndex = 35;
			this.btnFBD.UseVisualStyleBackColor = true;
			this.btnFBD.Click += new System.EventHandler(this.btnFBD_Click);
			// 
			// txtTempDir
			// 
			this.txtTempDir.Location = new System.Drawing.Point(138, 225);
			this.txtTempDir.Name = "txtTempDir";
			this.txtTempDir.ReadOnly = true;
			this.txtTempDir.Size = new System.Drawing.Size(268, 20);
			this.txtTempDir.TabIndex = 34;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(12, 228);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 13);
			this.label7.TabIndex = 33;
			this.label7.Text = "Временна директория";
			// 
			// gbRecompression
			// 
			this.gbRecompression.Controls.Add(this.rbNC);
			this.gbRecompression.Controls.Add(this.rbLZMA);
			this.gbRecompression.Controls.Add(this.rbZIP);
			this.gbRecompression.Controls.Add(this.label8);
			this.gbRecompression.Controls.Add(this.nudZip);
			this.gbRecompression.Location = new System.Drawing.Point(12, 154);
			this.gbRecompression.Name = "gbRecompression";
			this.gbRecompression.Size = new System.Drawing.Size(432, 65);
			this.gbRecompression.TabIndex = 32;
			this.gbRecompression.TabStop = false;
			this.gbRecompression.Text = "(Пре)компресиране";
			// 
			// rbNC
			// 
			this.rbNC.AutoSize = true;
			this.rbNC.Checked = true;
			this.rbNC.Location = new System.Drawing.Point(9, 19);
			this.rbNC.Name = "rbNC";
			this.rbNC.Size = new System.Drawing.Size(128, 17);
			this.rbNC.TabIndex = 19;
			this.rbNC.TabStop = true;
			this.rbNC.Text = "Не прекомпресирай";
			this.rbNC.UseVisualStyleBackColor = true;
			// 
			// rbLZMA
			// 
			this.rbLZMA.AutoSize = true;
			this.rbLZMA.Location = new System.Drawing.Point(276, 19);
			this.rbLZMA.Name = "rbLZMA";
			this.rbLZMA.Size = new System.Drawing.Size(131, 17);
			this.rbLZMA.TabIndex = 18;
			this.rbLZMA.Text = "LZMA прекомпресия";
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
			this.rbZIP.UseVisualStyleBackColor = true;
			this.rbZIP.CheckedChanged += new System.EventHandler(this.rbZIP_CheckedChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(140, 41);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(33, 13);
			this.label8.TabIndex = 16;
			this.label8.Text = "Ниво";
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
			this.gbLZMA.Controls.Add(this.label9);
			this.gbLZMA.Controls.Add(this.nudLZMA_D);
			this.gbLZMA.Controls.Add(this.label10);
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
			this.gbLZMA.Enabled = false;
			this.gbLZMA.Location = new System.Drawing.Point(15, 251);
			this.gbLZMA.Name = "gbLZMA";
			this.gbLZMA.Size = new System.Drawing.Size(429, 127);
			this.gbLZMA.TabIndex = 31;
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
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(213, 78);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(141, 13);
			this.label9.TabIndex = 24;
			this.label9.Text = "Откриване на съвпадения";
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
			this.nudLZMA_D.Value = new decimal(new int[] {
            23,
            0,
            0,
            0});
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(213, 52);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(43, 13);
			this.label10.TabIndex = 22;
			this.label10.Text = "Речник";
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
			// pb1
			// 
			this.pb1.Location = new System.Drawing.Point(15, 384);
			this.pb1.Name = "pb1";
			this.pb1.Size = new System.Drawing.Size(429, 23);
			this.pb1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.pb1.TabIndex = 36;
			this.pb1.Visible = false;
			// 
			// SendMail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(457, 443);
			this.Controls.Add(this.pb1);
			this.Controls.Add(this.btnFBD);
			this.Controls.Add(this.txtTempDir);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.gbRecompression);
			this.Controls.Add(this.gbLZMA);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.txtTo);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.label1);
			this.MaximumSize = new System.Drawing.Size(465, 500);
			this.MinimumSize = new System.Drawing.Size(465, 451);
			this.Name = "SendMail";
			this.Text = "SendMail";
			this.Load += new System.EventHandler(this.SendMail_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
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

        /// <summary>
        /// Leaves the designer defaults in place: recompression choices enabled, LZMA options
        /// disabled until rbLZMA is checked, and "no recompression" selected.
        /// </summary>
        public SendMail(string FileToMail)
        {
            InitializeComponent();
            lblFile.Text = FileToMail;
        }
        /// <summary>
        /// When EnableRecompression is false, "no recompression" is forced and every recompression
        /// control is locked, so btnSend_Click always attaches the file as it stands. When true,
        /// the LZMA group is enabled at once, whichever radio button is checked.
        /// </summary>
        public SendMail(string FileToMail, bool EnableRecompression)
        {
            InitializeComponent();
            lblFile.Text = FileToMail;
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
        /// The SMTP client is built and configured before the message, and SendCompleted is wired
        /// before any send, so the completion handler sees every outcome.
        /// </summary>
        private void btnSend_Click(object sender, System.EventArgs e)
        {
            
            SmtpClient smtpC = new SmtpClient(txtServer.Text);
            if (cbAuth.Checked)
            {
                smtpC.UseDefaultCredentials = false;
                smtpC.Credentials = new NetworkCredential(txtUser.Text, txtPass.Text);
            }
            else
            {
                // Without the auth box checked, the client sends the current Windows user's
                // default credentials.
                // Mono has no default credentials: there the client sends without them.
                try { smtpC.UseDefaultCredentials = true; } catch (NotImplementedException) { }
            }

            // SSL follows cbSSL even when the box is disabled, because cbAuth_CheckedChanged only
            // changes whether it can be edited, not its checked state.
            smtpC.EnableSsl = this.cbSSL.Checked;
            smtpC.SendCompleted += new SendCompletedEventHandler(smtpC_SendCompleted);

            // Disabling the form blocks a second click while the file is processed and sent; the
            // catch below or smtpC_SendCompleted enables it again.
            this.Enabled = false;

            FileInfo fi = new FileInfo(lblFile.Text);
            ZipHelper ziH = new ZipHelper();
            // Starts as the original file; the decompression cases below may replace it with an
            // extracted or decompressed copy in the temp directory.
            string filetoattach = lblFile.Text;
            string tempfile = "";
            try
            {
                // An empty or malformed address is reported by the catch below.
                emailMessage = new MailMessage(
                                txtFrom.Text, 
                                txtTo.Text,
                                "Insanity sends you a backup",
                                ""
                                );
                if (rbNC.Checked)
                {
                    emailMessage.Attachments.Add(new Attachment(lblFile.Text));
                    // UserState carries the FileInfo that SendCompleted uses to build its delete
                    // pattern. With no recompression nothing was put in TempDir, so there is none
                    // and nothing is deleted after sending.
                    smtpC.SendAsync(emailMessage, null);
                    this.pb1.Visible = true;
                }
                else
                {
                    //Decompress original file (if it has been compressed)
                    switch (fi.Extension)
                    {
                        case ".zip": //decompress the file
                            {
                                ziH.ExtractFilesFromZip(fi.FullName, txtTempDir.Text, "");
                                // Pattern example: for backup.zip the name becomes "backup.*", so
                                // any extracted file named backup with any extension is a
                                // candidate.
                                string[] s = Directory.GetFiles(txtTempDir.Text, fi.Name.Replace(fi.Extension, ".*"));
                                foreach(string o in s)
                                {
                                    // The first .fbk or .nbk match wins; if the archive holds
                                    // neither, filetoattach stays the original .zip, which then
                                    // gets recompressed as it is.
                                    if (o.EndsWith(".fbk") || o.EndsWith(".nbk")) { filetoattach = o; break; }
                                }
                                break;
                            }
                        case ".lzma": //decompress the file
                            {
                                // The temp directory path is assumed to end in a separator
                                // (btnFBD_Click ensures this); for db.lzma the output is TempDir +
                                // "db.tmp".
                                filetoattach = txtTempDir.Text + fi.Name.Replace(".lzma", ".tmp");
                                FileCompression.DecompressFile(lblFile.Text, filetoattach, null);
                                break;
                            }
                    }
                    //Compress the file for maximum compression (self, or instructed)
                    FileInfo recompFI = new FileInfo(filetoattach);
                    // Sources with extensions other than .zip and .lzma skip decompression and go
                    // straight to recompression from their original location.
                    if (this.rbZIP.Checked)
                    {
                        tempfile = txtTempDir.Text + fi.Name.Replace(fi.Extension, ".zip");
                        // Example: db.fbk packed from its extracted copy becomes TempDir +
                        // "db.zip", at the level chosen in nudZip (1 to 9).
                        ziH.AddFilesToZip(tempfile, recompFI.DirectoryName, recompFI.Name, false, "", (int)nudZip.Value);
                    }
                    else
                    {
                        tempfile = txtTempDir.Text + fi.Name.Replace(fi.Extension, ".lzma");
                        // All LZMA parameters come straight from the option controls, whose
                        // designer ranges limit them, for example fast bytes from 5 to 273 and
                        // dictionary from 0 to 30.
                        FileCompression.CompressFile(recompFI.FullName, tempfile, (int)nudLZMA_D.Value, (int)nudLZMA_PB.Value,
                            (int)nudLZMA_LCB.Value, (int)nudLZMA_LPB.Value, (int)nudLZMA_CM.Value, (int)nudLZMA_FB.Value, this.dudLZMA_MF.Text, null);
                    }
                    // Only an intermediate copy is deleted; the user's original backup file is
                    // never removed here.
                    if (filetoattach != lblFile.Text)
                    {
                        recompFI.Delete();
                    }
                    recompFI = new FileInfo(tempfile);

                    emailMessage.Attachments.Add(new Attachment(recompFI.FullName));
                    // Passing the recompressed FileInfo as UserState is what lets
                    // smtpC_SendCompleted find and delete the temp files afterwards.
                    smtpC.SendAsync(emailMessage, recompFI);
                    this.pb1.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure before SendAsync ends here, so the form is re-enabled and stays
                // open; no completion event will follow.
                this.Enabled = true;
                MessageBox.Show(this, ex.ToString(), "Необработена грешка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void smtpC_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // Null when no recompression was done, which skips the cleanup loop below.
                FileInfo tempfi = (FileInfo)e.UserState;
                // The sent message lets go of its attachment before the temp files are deleted.
                emailMessage.Dispose();
                pb1.Visible = false;
                // A failed send and a successful one both reach the cleanup and close steps below.
                if (e.Error != null)
                {
                    MessageBox.Show(this, e.Error.ToString(), "Неуспешно изпращане!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(this, "Изпращането беше успешно!", "Успех!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                //Delete temp files
                if (tempfi != null)
                    foreach (string f in Directory.GetFiles(this.txtTempDir.Text, tempfi.Name.Replace(tempfi.Extension, ".*")))
                    {
                        // Each delete is tried on its own, so a locked file does not stop the
                        // others; for db.lzma the pattern "db.*" also removes any leftover db.tmp
                        // or db.zip in the temp directory.
                        try { File.Delete(f); }
                        catch { }
                    }
            }
            catch
            { }
            finally
            {
                // Mono does not close a disabled form.
                Enabled = true;
                // The dialog closes after every send attempt, whether it succeeded or failed.
                Close();
            }
        }

        /// <summary>
        /// User, password and SSL settings can be edited only while the server requires a login.
        /// </summary>
        private void cbAuth_CheckedChanged(object sender, System.EventArgs e)
        {
            txtUser.Enabled = cbAuth.Checked;
            txtPass.Enabled = cbAuth.Checked;
            cbSSL.Enabled = cbAuth.Checked;
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnFBD_Click(object sender, System.EventArgs e)
        {
            // A cancelled or empty folder choice leaves the current temp directory unchanged.
            string folder = lannoLio.UserInputDialog.GetFolder(true);
            if (string.IsNullOrEmpty(folder))
                return;
            // Temp paths are joined by plain concatenation, so the folder keeps its separator.
            txtTempDir.Text = folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

		private void SendMail_Load(object sender, System.EventArgs e)
		{
			// When Program.MasterOfDisasterHasStartedInsanity is set, the password is shown as
			// plain text and the temp directory can be typed in by hand.
			if (Program.MasterOfDisasterHasStartedInsanity)
			{
				txtPass.PasswordChar = '\0';
				txtTempDir.ReadOnly = false;
			}
			// The key is only read. Without it the dialog keeps its own defaults.
			RegistryKey InsanityKey = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity", false);
			if (InsanityKey == null)
				return;
			// TempDir has no fallback, so a missing value leaves the box empty; the other values
			// fall back to the defaults given here.
			this.txtTempDir.Text = (string)InsanityKey.GetValue("TempDir");
			txtFrom.Text = (string)InsanityKey.GetValue("SendMailFrom", "backup@mailhost.example");
			txtTo.Text = (string)InsanityKey.GetValue("SendMailTo", "admin@mailhost.example");
			this.txtUser.Text = (string)InsanityKey.GetValue("SendMailUser", "");
			// The stored password passes through Security.DecryptStr before it is shown.
			this.txtPass.Text = Security.DecryptStr((string)InsanityKey.GetValue("SendMailPass", ""), "ENCRYPTION_KEY_PLACEHOLDER");
			this.txtServer.Text = (string)InsanityKey.GetValue("SendMailSmtpServer", "mailhost.example");
			InsanityKey.Close();
		}

		/// <summary>
		/// The LZMA option group is usable only while LZMA recompression is selected.
		/// </summary>
		private void rbLZMA_CheckedChanged(object sender, EventArgs e)
		{
			this.gbLZMA.Enabled = this.rbLZMA.Checked;
		}

		/// <summary>
		/// The ZIP level box is usable only while ZIP recompression is selected.
		/// </summary>
		private void rbZIP_CheckedChanged(object sender, EventArgs e)
		{
			this.nudZip.Enabled = this.rbZIP.Checked;
		}
    }
}

#pragma warning restore 1591
