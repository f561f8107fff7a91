using System.Windows.Forms;

namespace lannoLio
{
  // The plain dialogs behind UserInputDialog: their boxes, OK and Cancel.
  public class InputDialogBase : Form
  {
    protected Button btnOK;
    protected Button btnCancel;

    /// <summary>
    /// Adds OK and Cancel at Top and sizes the form to Top + 35, which leaves 12 px under the 23 px
    /// buttons. Top must lie below the last box, or the buttons cover it.
    /// </summary>
    protected void InitializeButtons(int Top)
    {
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(116, Top);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.Text = "OK";
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      // The buttons end at 197 + 75 = 272, the right edge of the 260 px boxes at x 12. The 284 px
      // client width then leaves the same 12 px margin.
      this.btnCancel.Location = new System.Drawing.Point(197, Top);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.Text = "Отказ";
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      // Enter presses OK and Esc presses Cancel.
      this.AcceptButton = this.btnOK;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(284, Top + 35);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    }

    protected Label AddLabel(string Text, int Top)
    {
      Label lbl = new System.Windows.Forms.Label();
      lbl.AutoSize = true;
      lbl.Location = new System.Drawing.Point(12, Top);
      lbl.Text = Text;
      this.Controls.Add(lbl);
      return lbl;
    }

    protected TextBox AddTextBox(string Name, int Top)
    {
      TextBox txt = new System.Windows.Forms.TextBox();
      txt.Location = new System.Drawing.Point(12, Top);
      txt.Name = Name;
      txt.Size = new System.Drawing.Size(260, 20);
      this.Controls.Add(txt);
      return txt;
    }
  }

  public class NumberInputDialog : InputDialogBase
  {
    public TextBox txtNumber;

    public NumberInputDialog()
    {
      AddLabel("Моля въведете число", 9);
      // The text is returned as typed. Nothing here checks that it is a number.
      txtNumber = AddTextBox("txtNumber", 28);
      InitializeButtons(60);
      this.Text = "Число";
    }
  }

  public class InputDialog : InputDialogBase
  {
    private TextBox textBox1;

    public string TextInTextBox1
    {
      get { return textBox1.Text; }
    }

    public InputDialog(string Prompt)
    {
      AddLabel(Prompt, 9);
      textBox1 = AddTextBox("textBox1", 28);
      InitializeButtons(60);
      this.Text = "Въвеждане";
    }
  }

  public class IpInputDialog : InputDialogBase
  {
    private TextBox txtIp;
    private TextBox txtPort;

    public string TextInIp
    {
      get { return txtIp.Text; }
    }

    public string TextInPort
    {
      get { return txtPort.Text; }
    }

    public IpInputDialog()
    {
      AddLabel("IP адрес", 9);
      txtIp = AddTextBox("txtIp", 28);
      AddLabel("Порт", 54);
      txtPort = AddTextBox("txtPort", 73);
      // The port box ends at 73 + 20 = 93, so the buttons sit at 105 and the client height is 140.
      InitializeButtons(105);
      this.Text = "Адрес";
    }
  }
}
