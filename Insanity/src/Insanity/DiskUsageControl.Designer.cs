namespace Insanity
{
    partial class DiskUsageControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblOldestFileGbak = new System.Windows.Forms.Label();
            this.lblOldestFileLVLALL = new System.Windows.Forms.Label();
            this.lblOldestFileLVL1 = new System.Windows.Forms.Label();
            this.lblOldestFileLVL2 = new System.Windows.Forms.Label();
            this.lblOldestFileLVL3 = new System.Windows.Forms.Label();
            this.lblOldestFileLVL4 = new System.Windows.Forms.Label();
            this.lblOldestFileLVL0 = new System.Windows.Forms.Label();
            this.lblAvailableGbak = new System.Windows.Forms.Label();
            this.lblFreeGbak = new System.Windows.Forms.Label();
            this.lblUsedGbak = new System.Windows.Forms.Label();
            this.lblAvailableLVLALL = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblFreeLVLALL = new System.Windows.Forms.Label();
            this.lblAvailableLVL1 = new System.Windows.Forms.Label();
            this.lblUsedLVLALL = new System.Windows.Forms.Label();
            this.lblAvailableLVL4 = new System.Windows.Forms.Label();
            this.lblFreeLVL1 = new System.Windows.Forms.Label();
            this.lblAvailableLVL3 = new System.Windows.Forms.Label();
            this.lblUsedLVL1 = new System.Windows.Forms.Label();
            this.lblAvailableLVL2 = new System.Windows.Forms.Label();
            this.lblFreeLVL4 = new System.Windows.Forms.Label();
            this.lblAvailableLVL0 = new System.Windows.Forms.Label();
            this.lblUsedLVL4 = new System.Windows.Forms.Label();
            this.lblFreeLVL3 = new System.Windows.Forms.Label();
            this.lblUsedLVL3 = new System.Windows.Forms.Label();
            this.lblFreeLVL2 = new System.Windows.Forms.Label();
            this.lblUsedLVL2 = new System.Windows.Forms.Label();
            this.lblFreeLVL0 = new System.Windows.Forms.Label();
            this.lblUsedLVL0 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblOldestFileGbak
            // 
            this.lblOldestFileGbak.BackColor = System.Drawing.Color.Yellow;
            this.lblOldestFileGbak.Location = new System.Drawing.Point(250, 164);
            this.lblOldestFileGbak.Name = "lblOldestFileGbak";
            this.lblOldestFileGbak.Size = new System.Drawing.Size(493, 13);
            this.lblOldestFileGbak.TabIndex = 77;
            this.lblOldestFileGbak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOldestFileLVLALL
            // 
            this.lblOldestFileLVLALL.BackColor = System.Drawing.Color.Yellow;
            this.lblOldestFileLVLALL.Location = new System.Drawing.Point(250, 123);
            this.lblOldestFileLVLALL.Name = "lblOldestFileLVLALL";
            this.lblOldestFileLVLALL.Size = new System.Drawing.Size(493, 13);
            this.lblOldestFileLVLALL.TabIndex = 76;
            this.lblOldestFileLVLALL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOldestFileLVL1
            // 
            this.lblOldestFileLVL1.BackColor = System.Drawing.Color.Yellow;
            this.lblOldestFileLVL1.Location = new System.Drawing.Point(250, 32);
            this.lblOldestFileLVL1.Name = "lblOldestFileLVL1";
            this.lblOldestFileLVL1.Size = new System.Drawing.Size(493, 13);
            this.lblOldestFileLVL1.TabIndex = 75;
            this.lblOldestFileLVL1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOldestFileLVL2
            // 
            this.lblOldestFileLVL2.BackColor = System.Drawing.Color.Yellow;
            this.lblOldestFileLVL2.Location = new System.Drawing.Point(250, 56);
            this.lblOldestFileLVL2.Name = "lblOldestFileLVL2";
            this.lblOldestFileLVL2.Size = new System.Drawing.Size(493, 13);
            this.lblOldestFileLVL2.TabIndex = 74;
            this.lblOldestFileLVL2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOldestFileLVL3
            // 
            this.lblOldestFileLVL3.BackColor = System.Drawing.Color.Yellow;
            this.lblOldestFileLVL3.Location = new System.Drawing.Point(250, 78);
            this.lblOldestFileLVL3.Name = "lblOldestFileLVL3";
            this.lblOldestFileLVL3.Size = new System.Drawing.Size(493, 13);
            this.lblOldestFileLVL3.TabIndex = 73;
            this.lblOldestFileLVL3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOldestFileLVL4
            // 
            this.lblOldestFileLVL4.BackColor = System.Drawing.Color.Yellow;
            this.lblOldestFileLVL4.Location = new System.Drawing.Point(250, 101);
            this.lblOldestFileLVL4.Name = "lblOldestFileLVL4";
            this.lblOldestFileLVL4.Size = new System.Drawing.Size(493, 13);
            this.lblOldestFileLVL4.TabIndex = 72;
            this.lblOldestFileLVL4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOldestFileLVL0
            // 
            this.lblOldestFileLVL0.BackColor = System.Drawing.Color.Yellow;
            this.lblOldestFileLVL0.Location = new System.Drawing.Point(250, 10);
            this.lblOldestFileLVL0.Name = "lblOldestFileLVL0";
            this.lblOldestFileLVL0.Size = new System.Drawing.Size(493, 13);
            this.lblOldestFileLVL0.TabIndex = 71;
            this.lblOldestFileLVL0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvailableGbak
            // 
            this.lblAvailableGbak.BackColor = System.Drawing.Color.Blue;
            this.lblAvailableGbak.Location = new System.Drawing.Point(175, 164);
            this.lblAvailableGbak.Name = "lblAvailableGbak";
            this.lblAvailableGbak.Size = new System.Drawing.Size(69, 13);
            this.lblAvailableGbak.TabIndex = 69;
            this.lblAvailableGbak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFreeGbak
            // 
            this.lblFreeGbak.BackColor = System.Drawing.Color.Lime;
            this.lblFreeGbak.Location = new System.Drawing.Point(129, 164);
            this.lblFreeGbak.Name = "lblFreeGbak";
            this.lblFreeGbak.Size = new System.Drawing.Size(40, 13);
            this.lblFreeGbak.TabIndex = 70;
            this.lblFreeGbak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsedGbak
            // 
            this.lblUsedGbak.BackColor = System.Drawing.Color.Red;
            this.lblUsedGbak.Location = new System.Drawing.Point(83, 164);
            this.lblUsedGbak.Name = "lblUsedGbak";
            this.lblUsedGbak.Size = new System.Drawing.Size(40, 13);
            this.lblUsedGbak.TabIndex = 68;
            this.lblUsedGbak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvailableLVLALL
            // 
            this.lblAvailableLVLALL.BackColor = System.Drawing.Color.Blue;
            this.lblAvailableLVLALL.Location = new System.Drawing.Point(175, 123);
            this.lblAvailableLVLALL.Name = "lblAvailableLVLALL";
            this.lblAvailableLVLALL.Size = new System.Drawing.Size(69, 13);
            this.lblAvailableLVLALL.TabIndex = 66;
            this.lblAvailableLVLALL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 164);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(33, 13);
            this.label6.TabIndex = 43;
            this.label6.Text = "Gbak";
            // 
            // lblFreeLVLALL
            // 
            this.lblFreeLVLALL.BackColor = System.Drawing.Color.Lime;
            this.lblFreeLVLALL.Location = new System.Drawing.Point(129, 123);
            this.lblFreeLVLALL.Name = "lblFreeLVLALL";
            this.lblFreeLVLALL.Size = new System.Drawing.Size(40, 13);
            this.lblFreeLVLALL.TabIndex = 67;
            this.lblFreeLVLALL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvailableLVL1
            // 
            this.lblAvailableLVL1.BackColor = System.Drawing.Color.Blue;
            this.lblAvailableLVL1.Location = new System.Drawing.Point(175, 32);
            this.lblAvailableLVL1.Name = "lblAvailableLVL1";
            this.lblAvailableLVL1.Size = new System.Drawing.Size(69, 13);
            this.lblAvailableLVL1.TabIndex = 64;
            this.lblAvailableLVL1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsedLVLALL
            // 
            this.lblUsedLVLALL.BackColor = System.Drawing.Color.Red;
            this.lblUsedLVLALL.Location = new System.Drawing.Point(83, 123);
            this.lblUsedLVLALL.Name = "lblUsedLVLALL";
            this.lblUsedLVLALL.Size = new System.Drawing.Size(40, 13);
            this.lblUsedLVLALL.TabIndex = 55;
            this.lblUsedLVLALL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvailableLVL4
            // 
            this.lblAvailableLVL4.BackColor = System.Drawing.Color.Blue;
            this.lblAvailableLVL4.Location = new System.Drawing.Point(175, 101);
            this.lblAvailableLVL4.Name = "lblAvailableLVL4";
            this.lblAvailableLVL4.Size = new System.Drawing.Size(69, 13);
            this.lblAvailableLVL4.TabIndex = 63;
            this.lblAvailableLVL4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFreeLVL1
            // 
            this.lblFreeLVL1.BackColor = System.Drawing.Color.Lime;
            this.lblFreeLVL1.Location = new System.Drawing.Point(129, 32);
            this.lblFreeLVL1.Name = "lblFreeLVL1";
            this.lblFreeLVL1.Size = new System.Drawing.Size(40, 13);
            this.lblFreeLVL1.TabIndex = 65;
            this.lblFreeLVL1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvailableLVL3
            // 
            this.lblAvailableLVL3.BackColor = System.Drawing.Color.Blue;
            this.lblAvailableLVL3.Location = new System.Drawing.Point(175, 78);
            this.lblAvailableLVL3.Name = "lblAvailableLVL3";
            this.lblAvailableLVL3.Size = new System.Drawing.Size(69, 13);
            this.lblAvailableLVL3.TabIndex = 61;
            this.lblAvailableLVL3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsedLVL1
            // 
            this.lblUsedLVL1.BackColor = System.Drawing.Color.Red;
            this.lblUsedLVL1.Location = new System.Drawing.Point(83, 32);
            this.lblUsedLVL1.Name = "lblUsedLVL1";
            this.lblUsedLVL1.Size = new System.Drawing.Size(40, 13);
            this.lblUsedLVL1.TabIndex = 54;
            this.lblUsedLVL1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvailableLVL2
            // 
            this.lblAvailableLVL2.BackColor = System.Drawing.Color.Blue;
            this.lblAvailableLVL2.Location = new System.Drawing.Point(175, 56);
            this.lblAvailableLVL2.Name = "lblAvailableLVL2";
            this.lblAvailableLVL2.Size = new System.Drawing.Size(69, 13);
            this.lblAvailableLVL2.TabIndex = 58;
            this.lblAvailableLVL2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFreeLVL4
            // 
            this.lblFreeLVL4.BackColor = System.Drawing.Color.Lime;
            this.lblFreeLVL4.Location = new System.Drawing.Point(129, 101);
            this.lblFreeLVL4.Name = "lblFreeLVL4";
            this.lblFreeLVL4.Size = new System.Drawing.Size(40, 13);
            this.lblFreeLVL4.TabIndex = 62;
            this.lblFreeLVL4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvailableLVL0
            // 
            this.lblAvailableLVL0.BackColor = System.Drawing.Color.Blue;
            this.lblAvailableLVL0.Location = new System.Drawing.Point(175, 10);
            this.lblAvailableLVL0.Name = "lblAvailableLVL0";
            this.lblAvailableLVL0.Size = new System.Drawing.Size(69, 13);
            this.lblAvailableLVL0.TabIndex = 56;
            this.lblAvailableLVL0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsedLVL4
            // 
            this.lblUsedLVL4.BackColor = System.Drawing.Color.Red;
            this.lblUsedLVL4.Location = new System.Drawing.Point(83, 101);
            this.lblUsedLVL4.Name = "lblUsedLVL4";
            this.lblUsedLVL4.Size = new System.Drawing.Size(40, 13);
            this.lblUsedLVL4.TabIndex = 53;
            this.lblUsedLVL4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFreeLVL3
            // 
            this.lblFreeLVL3.BackColor = System.Drawing.Color.Lime;
            this.lblFreeLVL3.Location = new System.Drawing.Point(129, 78);
            this.lblFreeLVL3.Name = "lblFreeLVL3";
            this.lblFreeLVL3.Size = new System.Drawing.Size(40, 13);
            this.lblFreeLVL3.TabIndex = 60;
            this.lblFreeLVL3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsedLVL3
            // 
            this.lblUsedLVL3.BackColor = System.Drawing.Color.Red;
            this.lblUsedLVL3.Location = new System.Drawing.Point(83, 78);
            this.lblUsedLVL3.Name = "lblUsedLVL3";
            this.lblUsedLVL3.Size = new System.Drawing.Size(40, 13);
            this.lblUsedLVL3.TabIndex = 52;
            this.lblUsedLVL3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFreeLVL2
            // 
            this.lblFreeLVL2.BackColor = System.Drawing.Color.Lime;
            this.lblFreeLVL2.Location = new System.Drawing.Point(129, 56);
            this.lblFreeLVL2.Name = "lblFreeLVL2";
            this.lblFreeLVL2.Size = new System.Drawing.Size(40, 13);
            this.lblFreeLVL2.TabIndex = 59;
            this.lblFreeLVL2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsedLVL2
            // 
            this.lblUsedLVL2.BackColor = System.Drawing.Color.Red;
            this.lblUsedLVL2.Location = new System.Drawing.Point(83, 56);
            this.lblUsedLVL2.Name = "lblUsedLVL2";
            this.lblUsedLVL2.Size = new System.Drawing.Size(40, 13);
            this.lblUsedLVL2.TabIndex = 51;
            this.lblUsedLVL2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFreeLVL0
            // 
            this.lblFreeLVL0.BackColor = System.Drawing.Color.Lime;
            this.lblFreeLVL0.Location = new System.Drawing.Point(129, 10);
            this.lblFreeLVL0.Name = "lblFreeLVL0";
            this.lblFreeLVL0.Size = new System.Drawing.Size(40, 13);
            this.lblFreeLVL0.TabIndex = 57;
            this.lblFreeLVL0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsedLVL0
            // 
            this.lblUsedLVL0.BackColor = System.Drawing.Color.Red;
            this.lblUsedLVL0.Location = new System.Drawing.Point(83, 10);
            this.lblUsedLVL0.Name = "lblUsedLVL0";
            this.lblUsedLVL0.Size = new System.Drawing.Size(40, 13);
            this.lblUsedLVL0.TabIndex = 50;
            this.lblUsedLVL0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 101);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(42, 13);
            this.label12.TabIndex = 49;
            this.label12.Text = "Ниво 4";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 123);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 13);
            this.label7.TabIndex = 44;
            this.label7.Text = "Общо";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 78);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(42, 13);
            this.label11.TabIndex = 48;
            this.label11.Text = "Ниво 3";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 56);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(42, 13);
            this.label10.TabIndex = 47;
            this.label10.Text = "Ниво 2";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 32);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 13);
            this.label9.TabIndex = 46;
            this.label9.Text = "Ниво 1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 10);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(42, 13);
            this.label8.TabIndex = 45;
            this.label8.Text = "Ниво 0";
            // 
            // DiskUsageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblOldestFileGbak);
            this.Controls.Add(this.lblOldestFileLVLALL);
            this.Controls.Add(this.lblOldestFileLVL1);
            this.Controls.Add(this.lblOldestFileLVL2);
            this.Controls.Add(this.lblOldestFileLVL3);
            this.Controls.Add(this.lblOldestFileLVL4);
            this.Controls.Add(this.lblOldestFileLVL0);
            this.Controls.Add(this.lblAvailableGbak);
            this.Controls.Add(this.lblFreeGbak);
            this.Controls.Add(this.lblUsedGbak);
            this.Controls.Add(this.lblAvailableLVLALL);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblFreeLVLALL);
            this.Controls.Add(this.lblAvailableLVL1);
            this.Controls.Add(this.lblUsedLVLALL);
            this.Controls.Add(this.lblAvailableLVL4);
            this.Controls.Add(this.lblFreeLVL1);
            this.Controls.Add(this.lblAvailableLVL3);
            this.Controls.Add(this.lblUsedLVL1);
            this.Controls.Add(this.lblAvailableLVL2);
            this.Controls.Add(this.lblFreeLVL4);
            this.Controls.Add(this.lblAvailableLVL0);
            this.Controls.Add(this.lblUsedLVL4);
            this.Controls.Add(this.lblFreeLVL3);
            this.Controls.Add(this.lblUsedLVL3);
            this.Controls.Add(this.lblFreeLVL2);
            this.Controls.Add(this.lblUsedLVL2);
            this.Controls.Add(this.lblFreeLVL0);
            this.Controls.Add(this.lblUsedLVL0);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Name = "DiskUsageControl";
            this.Size = new System.Drawing.Size(936, 188);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblOldestFileGbak;
        private System.Windows.Forms.Label lblOldestFileLVLALL;
        private System.Windows.Forms.Label lblOldestFileLVL1;
        private System.Windows.Forms.Label lblOldestFileLVL2;
        private System.Windows.Forms.Label lblOldestFileLVL3;
        private System.Windows.Forms.Label lblOldestFileLVL4;
        private System.Windows.Forms.Label lblOldestFileLVL0;
        private System.Windows.Forms.Label lblAvailableGbak;
        private System.Windows.Forms.Label lblFreeGbak;
        private System.Windows.Forms.Label lblUsedGbak;
        private System.Windows.Forms.Label lblAvailableLVLALL;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblFreeLVLALL;
        private System.Windows.Forms.Label lblAvailableLVL1;
        private System.Windows.Forms.Label lblUsedLVLALL;
        private System.Windows.Forms.Label lblAvailableLVL4;
        private System.Windows.Forms.Label lblFreeLVL1;
        private System.Windows.Forms.Label lblAvailableLVL3;
        private System.Windows.Forms.Label lblUsedLVL1;
        private System.Windows.Forms.Label lblAvailableLVL2;
        private System.Windows.Forms.Label lblFreeLVL4;
        private System.Windows.Forms.Label lblAvailableLVL0;
        private System.Windows.Forms.Label lblUsedLVL4;
        private System.Windows.Forms.Label lblFreeLVL3;
        private System.Windows.Forms.Label lblUsedLVL3;
        private System.Windows.Forms.Label lblFreeLVL2;
        private System.Windows.Forms.Label lblUsedLVL2;
        private System.Windows.Forms.Label lblFreeLVL0;
        private System.Windows.Forms.Label lblUsedLVL0;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
    }
}
