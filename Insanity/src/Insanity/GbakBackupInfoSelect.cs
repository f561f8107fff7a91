/*
 * Shows a modal picker that lists gbak connection settings stored as subkeys of the schedules
 * registry key, and reports the user's choice through DialogResult. On Load the grid is cleared
 * and refilled with one row per subkey, holding host, user, password and database path in that
 * column order. Enter, a double-click or the select button close the dialog with OK, and Escape or
 * the cancel button close it with Cancel. The grid is public, so its selection stays readable from
 * outside the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using lannoLio;

namespace Insanity
{
    public class GbakBackupInfoSelect : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcFB_Host;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcFB_User;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcFB_Pass;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcFB_Path;
        /// <summary>
        /// Columns 0 to 3 hold host, user, password and path; the Alt+S handler reads the password
        /// column at index 2.
        /// </summary>
        public System.Windows.Forms.DataGridView dgvBackUpInfos;

        public GbakBackupInfoSelect()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Confirms whether or not a row is selected, unlike the Enter key.
        /// </summary>
        private void dgvBackUpInfos_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// KeyPreview is on, so this sees keys even while the grid has focus; setting DialogResult
        /// closes a modally shown form.
        /// </summary>
        private void GbakBackupInfoSelect_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Enter with no selected row leaves the dialog open.
                    if (dgvBackUpInfos.SelectedRows.Count == 0)
                        return;
                    else
                        DialogResult = DialogResult.OK;
                    break;
                case Keys.Escape:
                    DialogResult = DialogResult.Cancel;
                    break;
            }
        }

        private void GbakBackupInfoSelect_Load(object sender, EventArgs e)
        {
            ClearDgvSchedules();            
            using (RegistryKey MyReg = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules", false))
            {
                // With no schedules key or no subkeys the grid stays empty and the dialog can only
                // be cancelled or confirmed without a row.
                String[] sSubKeyNames = MyReg == null ? new String[0] : MyReg.GetSubKeyNames();
                // One buffer is refilled for each subkey in the grid's column order; a missing
                // value falls back to the default given to GetValue.
                String[] pars = new string[4];
                foreach(String SubKeyName in sSubKeyNames)
                {
                    RegistryKey ChildKey = Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules\"+SubKeyName, false);
                    try
                    {
                        pars[0] = (String)ChildKey.GetValue("FbHost", @"127.0.0.1/3050");
                        pars[1] = (String)ChildKey.GetValue("FbUser", @"SYSDBA");
                        pars[2] = (String)ChildKey.GetValue("FbPass", @"aton");
                        pars[3] = (String)ChildKey.GetValue("FbPath", @"aton.fdb");
                        AddRowToDgvSchedules(@"software\callaren\Insanity\schedules\" + SubKeyName, pars);
                    }
                    finally
                    {
                        if (ChildKey != null) ChildKey.Dispose();
                    }
                }
            }

        }
        #region Делегати за банерани задачи
        delegate void VoidCallback();
        private void ClearDgvSchedules()
        {
            if (this.InvokeRequired)
            {
                VoidCallback d = new VoidCallback(ClearDgvSchedules);
                d.Invoke();
            }
            else {dgvBackUpInfos.Rows.Clear(); }
        }
        delegate void NewRowDelegate(String Header, String[] Params);
        /// <summary>
        /// Adds one row whose cells take Params in order; Header, the full subkey path, is not
        /// stored in the grid.
        /// </summary>
        private void AddRowToDgvSchedules(String Header, String[] Params)
        {
            if (this.InvokeRequired)
            {
                NewRowDelegate d = new NewRowDelegate(AddRowToDgvSchedules);
                d.Invoke(Header, Params);
            }
            else { dgvBackUpInfos.Rows.Add(Params); }
        }
        #endregion

        /// <summary>
        /// Acts only on Alt+S with a selected row and only when
        /// Program.MasterOfDisasterHasStartedInsanity is set. It shows the stored password cell as
        /// the message text, with the result of Security.DecryptStr on that cell as the caption.
        /// </summary>
        private void dgvBackUpInfos_KeyDown(object sender, KeyEventArgs e)
        {
            if (dgvBackUpInfos.SelectedRows.Count == 0) return;
            if (!Program.MasterOfDisasterHasStartedInsanity) return;
            if (e.Alt && e.KeyCode == Keys.S)
                MessageBox.Show(this, (String)dgvBackUpInfos[2, dgvBackUpInfos.SelectedCells[0].RowIndex].Value,
                    Security.DecryptStr((String)dgvBackUpInfos[2, dgvBackUpInfos.SelectedCells[0].RowIndex].Value, "ENCRYPTION_KEY_PLACEHOLDER"), MessageBoxButtons.OK,MessageBoxIcon.Asterisk);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is read-only with full-row selection, so a click selects the whole row and
        /// SelectedRows reflects it.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvBackUpInfos = new System.Windows.Forms.DataGridView();
            this.dgvcFB_Host = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcFB_User = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcFB_Pass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcFB_Path = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBackUpInfos)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvBackUpInfos
            // 
            this.dgvBackUpInfos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvBackUpInfos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBackUpInfos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvcFB_Host,
            this.dgvcFB_User,
            this.dgvcFB_Pass,
            this.dgvcFB_Path});
            this.dgvBackUpInfos.Location = new System.Drawing.Point(12, 12);
            this.dgvBackUpInfos.Name = "dgvBackUpInfos";
            this.dgvBackUpInfos.ReadOnly = true;
            this.dgvBackUpInfos.RowHeadersVisible = false;
            this.dgvBackUpInfos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBackUpInfos.Size = new System.Drawing.Size(504, 150);
            this.dgvBackUpInfos.TabIndex = 0;
            this.dgvBackUpInfos.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvBackUpInfos_KeyDown);
            this.dgvBackUpInfos.DoubleClick += new System.EventHandler(this.dgvBackUpInfos_DoubleClick);
            // 
            // dgvcFB_Host
            // 
            this.dgvcFB_Host.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvcFB_Host.HeaderText = "Хост";
            this.dgvcFB_Host.Name = "dgvcFB_Host";
            this.dgvcFB_Host.ReadOnly = true;
            this.dgvcFB_Host.Width = 56;
            // 
            // dgvcFB_User
            // 
            this.dgvcFB_User.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvcFB_User.HeaderText = "User";
            this.dgvcFB_User.Name = "dgvcFB_User";
            this.dgvcFB_User.ReadOnly = true;
            this.dgvcFB_User.Width = 54;
            // 
            // dgvcFB_Pass
            // 
            this.dgvcFB_Pass.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvcFB_Pass.HeaderText = "Pass";
            this.dgvcFB_Pass.Name = "dgvcFB_Pass";
            this.dgvcFB_Pass.ReadOnly = true;
            this.dgvcFB_Pass.Width = 55;
            // 
            // dgvcFB_Path
            // 
            this.dgvcFB_Path.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvcFB_Path.HeaderText = "Път";
            this.dgvcFB_Path.Name = "dgvcFB_Path";
            this.dgvcFB_Path.ReadOnly = true;
            this.dgvcFB_Path.Width = 52;
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::Insanity.Properties.Resources.delete_16x16;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(441, 168);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 22);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Отказ";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Image = global::Insanity.Properties.Resources.CheckmarkGreen_16x16;
            this.btnSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelect.Location = new System.Drawing.Point(347, 168);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 22);
            this.btnSelect.TabIndex = 3;
            this.btnSelect.Text = "&Избор";
            this.btnSelect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // GbakBackupInfoSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 202);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.dgvBackUpInfos);
            this.KeyPreview = true;
            this.Name = "GbakBackupInfoSelect";
            this.ShowInTaskbar = false;
            this.Text = "Моля посочете gbak конфигурация";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GbakBackupInfoSelect_KeyDown);
            this.Load += new System.EventHandler(this.GbakBackupInfoSelect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvBackUpInfos)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
