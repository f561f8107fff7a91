/*
 * Static wrappers around modal Windows Forms dialogs that return what the user chose. Cancel gives
 * "" or false and leaves ref arguments unchanged. Entered numbers are parsed with the current
 * culture.
 */
using System.Threading;
using System.Windows.Forms;

namespace lannoLio
{
  public static class UserInputDialog
  {
    /// <summary>
    /// Any result other than Cancel returns the selected path.
    /// </summary>
    public static string GetFolder(bool ShowNewFolder)
    {
      FolderBrowserDialog FBD = new FolderBrowserDialog();
      FBD.ShowNewFolderButton = ShowNewFolder;

      if(FBD.ShowDialog() == DialogResult.Cancel)
        return "";

      return FBD.SelectedPath;
    }

    public static bool GetInt32(ref int Num)
    {
      NumberInputDialog NID = new NumberInputDialog();

      if(NID.ShowDialog() == DialogResult.Cancel)
        return false;
      // A parse failure here is not caught and reaches the caller.
      Num = int.Parse(NID.txtNumber.Text, Thread.CurrentThread.CurrentCulture);
      return true;
    }

    public static string Show(string Prompt)
    {
      InputDialog ID = new InputDialog(Prompt);

      if(ID.ShowDialog() == DialogResult.Cancel)
        return "";

      return ID.TextInTextBox1;
    }

    public static bool GetIp(ref string IpAddr, ref int Port)
    {
      try
      {
        IpInputDialog IID = new IpInputDialog();

        if(IID.ShowDialog() == DialogResult.Cancel)
          return false;
        // IpAddr is set before the port is parsed, so a bad port returns false with IpAddr already
        // changed.
        IpAddr = IID.TextInIp;
        Port = int.Parse(IID.TextInPort, Thread.CurrentThread.CurrentCulture);
        return true;
      }
      catch{}

      return false;
    }


    public static string GetFile(string Filter)
    {
      OpenFileDialog OFD = new OpenFileDialog();
      OFD.CheckFileExists = true;
      OFD.Multiselect = false;
      OFD.SupportMultiDottedExtensions = false;
      // The title text is passed to the dialog as written.
      OFD.Title = "Моля посочете файла";
      OFD.Filter = Filter;

      if (OFD.ShowDialog() == DialogResult.Cancel)
        return "";
      return OFD.FileName;
    }

    public static string GetSaveFile(string Filter)
    {
      SaveFileDialog SFD = new SaveFileDialog();
      SFD.Filter = Filter;
      SFD.SupportMultiDottedExtensions = false;
      SFD.OverwritePrompt = true;
      // The dialog result is not checked; FileName is returned whatever the user chose, and
      // OverwritePrompt asks before an existing file is picked.
      SFD.ShowDialog();
      
      return SFD.FileName;
    }
  }
}
