using System;
using System.Net;
using System.Windows.Forms;

namespace Tools.IO
{
  // Shows the progress of one WebClient upload and closes itself when the upload ends.
  public class ShowFtpUploadProgress : Form
  {
    private ProgressBar pbUpload;
    private Label lblFile;
    private Label lblBytes;
    private bool Completed = false;
    public Exception Error;

    public string FullPathToFile
    {
      get { return lblFile.Text; }
      set { lblFile.Text = value; }
    }

    public ShowFtpUploadProgress()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      this.pbUpload = new System.Windows.Forms.ProgressBar();
      this.lblFile = new System.Windows.Forms.Label();
      this.lblBytes = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // lblFile
      // 
      this.lblFile.Location = new System.Drawing.Point(12, 9);
      this.lblFile.Name = "lblFile";
      this.lblFile.Size = new System.Drawing.Size(360, 20);
      // 
      // pbUpload
      // 
      this.pbUpload.Location = new System.Drawing.Point(12, 32);
      this.pbUpload.Name = "pbUpload";
      this.pbUpload.Size = new System.Drawing.Size(360, 23);
      // 
      // lblBytes
      // 
      this.lblBytes.Location = new System.Drawing.Point(12, 60);
      this.lblBytes.Name = "lblBytes";
      this.lblBytes.Size = new System.Drawing.Size(360, 20);
      // 
      // ShowFtpUploadProgress
      // 
      this.ClientSize = new System.Drawing.Size(384, 88);
      this.Controls.Add(this.lblFile);
      this.Controls.Add(this.pbUpload);
      this.Controls.Add(this.lblBytes);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Name = "ShowFtpUploadProgress";
      this.Text = "Качване по FTP";
      this.ResumeLayout(false);
    }

    public void UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
    {
      // Skipped when the total is zero or unknown, which keeps the division safe. Example: 512 of
      // 2048 bytes sent sets the bar to 25.
      if(e.TotalBytesToSend > 0)
        pbUpload.Value = (int)(e.BytesSent * 100 / e.TotalBytesToSend);
      lblBytes.Text = e.BytesSent + " / " + e.TotalBytesToSend;
    }

    public void UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
    {
      Error = e.Error;
      Completed = true;
      // BeginInvoke throws before the window has a handle, so in that case OnShown closes the form
      // from the Completed flag instead.
      if(IsHandleCreated)
        BeginInvoke(new MethodInvoker(Close));
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      if(Completed)
        Close();
    }
  }
}
