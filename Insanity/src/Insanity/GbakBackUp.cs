/*
 * A dialog that backs up a Firebird database with gbak and can then compress the result as ZIP or
 * LZMA, upload it by FTP or send it by mail. On load it fills its fields from the Insanity
 * registry key, with a default for each value. It also lists the database paths of scheduled tasks
 * whose host begins with 127.0.0.1. The create button runs its checks on the UI thread, starts
 * CreateBackUp on a new thread and disables the form. The worker reaches back to the UI through
 * Invoke for messages, for starting the timer and for the final DialogResult. The worker writes
 * TempFileInfo, BackupFileInfo and LZMAP, and tmrStatus_Tick reads them every 500 ms to show file
 * sizes or LZMA byte counts as they grow.
 */
namespace Insanity
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.ServiceProcess;
	using System.Configuration.Install;
	using Microsoft.Win32;
	using System.Threading;
	using lannoLio;
	
	public class GbakBackUp : System.Windows.Forms.Form
	{
		/// <summary>
		/// The intermediate .fbk in the temp directory. It is null in no-compression mode, so the
		/// timer then skips the temp-size display.
		/// </summary>
		private FileInfo TempFileInfo;
		/// <summary>
		/// The final archive path, set by the worker and refreshed by the timer in ZIP and
		/// no-compression modes.
		/// </summary>
		private FileInfo BackupFileInfo;
		private System.Windows.Forms.Button btnOFD3;
		private System.Windows.Forms.TextBox txtGbak;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.CheckBox cbCompression;
		private System.Windows.Forms.CheckBox cbMetadata;
		private System.Windows.Forms.CheckBox cbIgnoreLimbo;
		private System.Windows.Forms.CheckBox cbIgnoreChecksum;
		private System.Windows.Forms.CheckBox cbExtToInt;
		private System.Windows.Forms.CheckBox cbGC;
		private System.Windows.Forms.CheckBox cbTransportable;
		private System.Windows.Forms.Button btnCreateBackUp;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnFBD;
		private System.Windows.Forms.TextBox txtTempDir;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnSFD;
		private System.Windows.Forms.TextBox txtBackUpName;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtFBHost;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtFBUser;
		private System.Windows.Forms.TextBox txtFBPass;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button btnGiveMeList;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.NumericUpDown nudLZMA_CM;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.NumericUpDown nudLZMA_FB;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.NumericUpDown nudLZMA_LCB;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.NumericUpDown nudLZMA_LPB;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.NumericUpDown nudLZMA_PB;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudLZMA_D;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.DomainUpDown dudLZMA_MF;
		private System.Windows.Forms.GroupBox gbLZMA;
		private System.Windows.Forms.NumericUpDown nudZip;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton rbZIP;
		private System.Windows.Forms.RadioButton rbLZMA;
		private System.Windows.Forms.RadioButton rbNC;
		/// <summary>
		/// Read on load from the BackupDir registry value, default C:\backups\, and used as the
		/// save dialog's starting folder.
		/// </summary>
		private string BackUpDir="";
		/// <summary>
		/// Filled on load from the LogPos registry value, default C:\backups.log.
		/// </summary>
		private string LogPos="";
		private System.Windows.Forms.CheckBox cbFTP;
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// The progress object passed to both LZMA compression calls; tmrStatus_Tick reads its
		/// InBytes and OutBytes.
		/// </summary>
		private LZMA_Progressbar LZMAP=new LZMA_Progressbar();
		private System.Windows.Forms.ComboBox cbFbPath;
		private System.Windows.Forms.CheckBox cbSendByMail;
		private System.Windows.Forms.GroupBox gbStatus;
		private System.Windows.Forms.Label lblBackUpSize;
		private System.Windows.Forms.Label lblTempFileSize;
		private System.Windows.Forms.Label lblOutFileSize;
		private System.Windows.Forms.Label lblInFileSize;
		/// <summary>
		/// Ticks every 500 ms, as set in InitializeComponent, once StartTimer has run.
		/// </summary>
		private System.Windows.Forms.Timer tmrStatus;
		/// <summary>
		/// When checked, gbak output goes straight into the LZMA archive through
		/// CreateCompressedGbakBackup and no temp .fbk is written. It can only be enabled while
		/// LZMA is selected.
		/// </summary>
		private System.Windows.Forms.CheckBox cbRamBasedBackup;
		private System.Windows.Forms.Label lblLZMA_OutBytes;
		private System.Windows.Forms.Label lblLZMA_InBytes;
		private System.Windows.Forms.Label lblLZMA_Out;
		private System.Windows.Forms.Label lblLZMA_In;

		public GbakBackUp()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region	Buttons	
		/// <summary>
		/// Изважда диалог за избиране на директория
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnFBD_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog FBD=new FolderBrowserDialog();
			FBD.ShowNewFolderButton=true;
			if(FBD.ShowDialog()==DialogResult.Cancel)
			{
				return;
			}
			// A backslash is appended because later code joins this text directly with file names,
			// as in txtTempDir.Text+tmp.
			txtTempDir.Text=FBD.SelectedPath+"\\";
		}//btnFBD_Click
		
		/// <summary>
		/// Изважда диалог за избиране и задаване на име за бекъп...
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSFD_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog SFD=new SaveFileDialog();
			SFD.CheckPathExists=true;
			SFD.DefaultExt=".zip";
			// The filter follows the selected compression mode: .zip for ZIP, .lzma for LZMA,
			// otherwise plain .fbk.
			if(rbZIP.Checked)
			{
				SFD.Filter="Zip files|*.zip";
			}
			else if(rbLZMA.Checked)
			{
				SFD.Filter="LZMA files|*.lzma";
			}
			else
			{
                SFD.Filter="Firebird Backups|*.fbk";
			}
			SFD.OverwritePrompt=true;
			SFD.SupportMultiDottedExtensions=false;
			SFD.ValidateNames=true;
			SFD.InitialDirectory=BackUpDir;
			if(SFD.ShowDialog()==DialogResult.Cancel)
			{
				return;
			}
			txtBackUpName.Text=SFD.FileName;
		}//btnSFD_Click
		
		
		/// <summary>
		/// Затваря формата
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it, so the caller sees
			// Cancel.
			DialogResult=DialogResult.Cancel;
		}
		#endregion
		
		/// <summary>
		/// Гърми при инициализацията на формата
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GbakBackUp_Load(object sender, System.EventArgs e)
		{
			// Only in this case do the password show in clear text and the path boxes become
			// editable. Otherwise the boxes stay ReadOnly, as the designer sets them, and change
			// only through the browse buttons.
			if(Program.MasterOfDisasterHasStartedInsanity)
			{//ако MOD е стартирал Insanity-то, паролата за базата данни е отключена
				txtFBPass.PasswordChar=(char)0;
				txtTempDir.ReadOnly=false;
				txtGbak.ReadOnly=false;
				txtBackUpName.ReadOnly=false;
			}//ако MOD е стартирал Insanity-то, паролата за базата данни е отключена
			// The key is created on first run so that the writable open below finds it.
			if(Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity",false)==null)
			{//ако няма моя регистрационен ключ - създаваме го
				Registry.LocalMachine.CreateSubKey(@"software\callaren\Insanity");
			}//ако няма моя регистрационен ключ - създаваме го
			using(RegistryKey RK=Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity",true))
			{//лапам стойностите от регистъра
				// Every GetValue has a default, so a new key yields C:\backups\, C:\temp\, SYSDBA
				// and so on. The (int) casts require the stored values to be DWORDs; any other
				// type throws InvalidCastException.
				BackUpDir=(string)RK.GetValue("BackupDir","C:\\backups\\");
				txtTempDir.Text=(string)RK.GetValue("TempDir","C:\\temp\\");
				txtFBUser.Text=(string)RK.GetValue("N_FB_User","SYSDBA");
				txtFBPass.Text= Security.DecryptStr((string)RK.GetValue("N_FB_Pass",""),"ENCRYPTION_KEY_PLACEHOLDER");//декриптираме паролата за база данни
				int NBACKUPCOUNTS=(int)RK.GetValue("NBackupCounts",0);
				if(cbFbPath.Items.Count>0)
				{
					cbFbPath.SelectedIndex=0;
				}
				// Options are stored as integers and any value above zero checks the box. By
				// default transportable, garbage collection and gbak compression are on and the
				// other options are off.
				cbTransportable.Checked=(int)RK.GetValue("Transportable",1)>0;
				cbGC.Checked=(int)RK.GetValue("GarbageCollect",1)>0;
				cbExtToInt.Checked=(int)RK.GetValue("Convert",0)>0;
				cbIgnoreChecksum.Checked=(int)RK.GetValue("IgnoreCheckSum",0)>0;
				cbIgnoreLimbo.Checked=(int)RK.GetValue("IgnoreLimbo",0)>0;
				cbMetadata.Checked=(int)RK.GetValue("MetadataOnly",0)>0;
				txtGbak.Text=RK.GetValue("GbakPos",@"C:\Program Files\Firebird\Firebird_2_0\bin\gbak.exe").ToString();
				cbCompression.Checked=(int)RK.GetValue("Compression",1)>0;
				LogPos=RK.GetValue("LogPos","C:\\backups.log").ToString();
			}//лапам стойностите от регистъра
			cbFbPath.Items.Clear();//чистим комбобоксът със списъка с вълидни конфигурации
			using(RegistryKey RK=Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules",true))
			{//лист от тасковете
				// RK is null when the schedules key does not exist; then no subkeys are read and
				// the combo stays empty.
				string[] SubKeyNames=RK!=null?RK.GetSubKeyNames():null;//имената на subkey-те
				if(null!=SubKeyNames)
				{//ако имам subkey и следователно задачи в регистъра
					foreach (string SubKeyName in SubKeyNames)
					{//заопвам
						using(RegistryKey Tasks=Registry.LocalMachine.OpenSubKey(@"software\callaren\Insanity\schedules\"+SubKeyName,true))
						{
							if(((string)Tasks.GetValue("FbHost","127.0.0.1/3050")).StartsWith("127.0.0.1"))
							{//ако сме локмашини
								cbFbPath.Items.Add((string)Tasks.GetValue("FbPath","aton.fdb"));
							}//ако сме локмашини
						}
					}//заопвам
				}//ако имам subkey и следвоателно задачи в регистъра
			}//лист от тасковете
		}//GbakBackUp_Load
		
		/// <summary>
		/// Гърми при щракване на бутонът с който се започва създаването на backup файлът
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCreateBackUp_Click(object sender, System.EventArgs e)
		{
			#region Guard
			if(string.IsNullOrEmpty(txtBackUpName.Text))
			{
				MessageBox.Show(this,"Моля въведете име на архив!","Грешка",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
				return;
			}
			if(cbRamBasedBackup.Checked)
			{
				// Both confirmations default to the No button (Button2), so pressing Enter cancels
				// the backup.
				if(MessageBox.Show(this,"Избрали сте \"летящ\" режим на архивиране. Това ще повиши значително консумацията на RAM и би могло да доведе до незавършен архив. Желаете ли да продължите?","Функция в тестов период!",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2)==DialogResult.No)
				{
					return;
				}
			}
			if(!cbTransportable.Checked)
			{
				if(MessageBox.Show(this,"Избрали сте непреносим архив. Разпъването му върху друга софтуерна конфигурация може да бъде невъзможно. Желаете ли да продължите въпреки това?","Внимание",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2)==DialogResult.No)
				{
					return;
				}
			}
			// Any file in the target folder with the same base name blocks the backup, whatever
			// its extension. For example, an existing backup.log rejects backup.lzma.
			if(System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(txtBackUpName.Text),System.IO.Path.GetFileNameWithoutExtension(txtBackUpName.Text)+".*",SearchOption.TopDirectoryOnly).GetLength(0)>0)
			{
				MessageBox.Show(this,"Съшествува архив с това име (но вероятно с различно разширение) в зададената директория. Моля посочете друго име!","Грешка",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				return;
			}
			#endregion
			#region Подготовка за старт
			// The temp-size row is hidden in on-the-fly mode because no temp file exists. With
			// LZMA the archive-size row is replaced by the LZMA read and written counters.
			lblInFileSize.Visible=!cbRamBasedBackup.Checked;
			lblTempFileSize.Visible=!cbRamBasedBackup.Checked;
			lblOutFileSize.Visible=!rbLZMA.Checked;
			lblBackUpSize.Visible=!rbLZMA.Checked;
			lblLZMA_In.Visible=rbLZMA.Checked;
			lblLZMA_Out.Visible=rbLZMA.Checked;
			lblLZMA_InBytes.Visible=rbLZMA.Checked;
			lblLZMA_OutBytes.Visible=rbLZMA.Checked;
			#endregion
			// The backup runs on its own thread. Disabling the form blocks input to its controls
			// while the worker reads them, and the start message appears while the worker is
			// already running.
			Thread T=new Thread(new ThreadStart(CreateBackUp));
			T.Start();
			Enabled=false;
			MessageBox.Show(this,"Архивирането започнато в "+DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"),"Инфо",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}//btnCreateBackUp_Click

		/// <summary>
		/// The worker body. It derives temp names, clears stale files, starts the timer, then
		/// either writes a compressed archive in one step or runs gbak and compresses afterwards.
		/// It records timing and optionally uploads or mails the archive.
		/// </summary>
		private void CreateBackUp()
		{
			#region Guarded
			try
			{
				#endregion
				FileInfo FINFO=new FileInfo(txtBackUpName.Text);
				string ZipedFileName=FINFO.Name;
				string tmp;
				// The temp names reuse the archive's base name: D:\b\db.lzma gives tmp db.fbk and
				// tmplog db.log inside the temp directory.
				tmp=FINFO.Name.Replace(FINFO.Extension,".fbk");
				string tmplog=FINFO.Name.Replace(FINFO.Extension,".log");
				Invoke((MethodInvoker)delegate{this.Text="Създавам "+this.txtBackUpName.Text+" от "+DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");});
				#region Backup File Info
				BackupFileInfo=new FileInfo(txtBackUpName.Text); 
				#endregion
				#region  Temp File Info
				// In no-compression mode gbak writes straight to the final name, so there is no
				// temp file to watch.
				TempFileInfo=this.rbNC.Checked?null:new FileInfo(txtTempDir.Text+tmp);
				#endregion
				#region String For Zip File
				string zip;
				zip=txtBackUpName.Text;
				#endregion
				#region Delete Old Temmp файл ако съществува такъв
				// Leftovers from an earlier run are removed so that they do not show up in the
				// size display or in the ZIP wildcard below.
				if(System.IO.File.Exists(this.txtTempDir.Text+tmp))
				{//if exists
					System.IO.File.Delete(this.txtTempDir.Text+tmp);
				}//if exists
				if(System.IO.File.Exists(this.txtTempDir.Text+tmplog))
				{//if exists
					System.IO.File.Delete(this.txtTempDir.Text+tmplog);
				}//if exists
				#endregion
				#region DateTime Start Up 1
				// Captured before gbak starts; the difference to EndDateTime is passed to
				// CreateBackupInfo as the duration.
				DateTime StartDateTime=System.DateTime.Now;
				#endregion
				#region Timer Lunch
				// Called from the worker, so StartTimer forwards itself to the UI thread.
				StartTimer();
				#endregion
				if(cbRamBasedBackup.Checked)
				{
					#region LZMA Based Backup
					// The single call builds the final archive from gbak output using the LZMA
					// settings. On false it shows an error and returns, and the finally block
					// still closes the dialog.
					if(!FbTools.CreateCompressedGbakBackup(this.txtFBUser.Text,this.txtFBPass.Text,this.txtFBHost.Text,this.cbFbPath.Text,this.txtGbak.Text,this.txtBackUpName.Text,this.cbGC.Checked,this.cbTransportable.Checked,this.cbExtToInt.Checked,this.cbIgnoreChecksum.Checked,this.cbIgnoreLimbo.Checked,this.cbMetadata.Checked,this.cbCompression.Checked,(int)this.nudLZMA_D.Value,(int)this.nudLZMA_PB.Value,(int)this.nudLZMA_LCB.Value,(int)this.nudLZMA_LPB.Value,(int)this.nudLZMA_CM.Value,(int)this.nudLZMA_FB.Value,this.dudLZMA_MF.Text,this.LZMAP))
					{
						Invoke((MethodInvoker)delegate{MessageBox.Show(this,"Възникна грешка при създаването на архивът с gbak.exe","Грешка",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);});
						return;
					}
					#endregion
				}
				else
				{
					#region FDB to FBK
					// In no-compression mode the .fbk target is the archive name itself; otherwise
					// it is the temp directory plus tmp.
					if(!FbTools.CreateGbakBackup(this.txtFBUser.Text,this.txtFBPass.Text,this.txtFBHost.Text,this.cbFbPath.Text,this.txtGbak.Text,this.rbNC.Checked?this.txtBackUpName.Text:this.txtTempDir.Text+tmp,this.cbGC.Checked,this.cbTransportable.Checked,this.cbExtToInt.Checked,this.cbIgnoreChecksum.Checked,this.cbIgnoreLimbo.Checked,this.cbMetadata.Checked,this.cbCompression.Checked,false))
					{
						Invoke((MethodInvoker)delegate{MessageBox.Show(this,"Възникна грешка при създаването на архивът с gbak.exe","Грешка",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);});
						// The dialog closes through the DialogResult set in finally.
						return;
					}
					#endregion
					#region Archive
					if(this.rbZIP.Checked)
					{
						KellermanSoftware.SharpZipWrapper.ZipHelper ZipHelper1;
						ZipHelper1=new KellermanSoftware.SharpZipWrapper.ZipHelper();
						// Every file in the temp directory matching the archive's base name is
						// added, e.g. db.* picks up db.fbk and db.log if present, at the level set
						// in nudZip (1 to 9).
						ZipHelper1.AddFilesToZip(zip,this.txtTempDir.Text,System.IO.Path.GetFileNameWithoutExtension(this.txtBackUpName.Text)+".*",false,"",Convert.ToInt32(this.nudZip.Value));
						try
						{
							// The log moves next to the archive and the temp .fbk is deleted.
							// Exceptions are swallowed so the backup still completes; if the move
							// throws, the delete is skipped and the .fbk stays.
							System.IO.File.Move(txtTempDir.Text+tmplog,System.IO.Path.ChangeExtension(this.txtBackUpName.Text,".log"));
							System.IO.File.Delete(this.txtTempDir.Text+tmp);
						}
						catch
						{}
					}
					else if(this.rbLZMA.Checked)
					{
						// The source is the temp .fbk named after the archive, e.g. db.lzma reads
						// db.fbk from the temp directory, compressed with the dictionary, bit and
						// match-finder settings from the LZMA group.
						FileCompression.CompressFile(txtTempDir.Text+"\\"+ZipedFileName.Replace(".lzma",".fbk"),zip,(int)this.nudLZMA_D.Value,(int)this.nudLZMA_PB.Value,(int)this.nudLZMA_LCB.Value,(int)this.nudLZMA_LPB.Value,(int)this.nudLZMA_CM.Value,(int)this.nudLZMA_FB.Value,this.dudLZMA_MF.Text,this.LZMAP);
						try
						{
							// The log's new name comes from replacing .lzma with .log in the full
							// archive path.
							System.IO.File.Move(this.txtTempDir.Text+tmplog,this.txtBackUpName.Text.Replace(".lzma",".log"));
							System.IO.File.Delete(this.txtTempDir.Text+tmp);
						}
						catch{}
					}
					#endregion
				}
				#region Информация за архива
				DateTime EndDateTime=System.DateTime.Now;
				TimeSpan OnSiteTime=EndDateTime-StartDateTime;
				// Receives the archive path, the start time and the total elapsed time.
				FileTools.CreateBackupInfo(this.txtBackUpName.Text,StartDateTime,OnSiteTime);
				#endregion
				#region FTP
				// Invoke waits for the delegate to finish, so the worker stays blocked until the
				// upload dialog closes, and the mail dialog opens only after that.
				if(cbFTP.Checked)
				{
					// Windows are driven from the dialog's own thread, not from this worker.
					Invoke((MethodInvoker)delegate{using(UploadFTP zPusheto=new UploadFTP(this.txtBackUpName.Text,false))
					zPusheto.ShowDialog();});
				}
				#endregion
				#region SendByMail
				if(cbSendByMail.Checked)
				{
					Invoke((MethodInvoker)delegate{using(SendMail Pisuliata=new SendMail(this.txtBackUpName.Text,false))
					Pisuliata.ShowDialog();});

				}
				#endregion
				Invoke((MethodInvoker)delegate{MessageBox.Show(this,"Архивирането завършено в "+DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"),"Инфо",MessageBoxButtons.OK,MessageBoxIcon.Information);});
				#region guarded
			}//guard
			catch(Exception E)
			{
				// Any exception in the steps above is shown in full, including its stack trace.
				Invoke((MethodInvoker)delegate{MessageBox.Show(this,E.ToString(),"Необработена грешка",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);});
			}
			finally
			{
				// finally runs on every exit, including the early returns after gbak errors, so
				// the dialog always closes with OK, even after a failure.
				Invoke((MethodInvoker)delegate{DialogResult=DialogResult.OK;});
			}
			#endregion
		}//CreateBackUp

		#region Gbak бутони
		/// <summary>
		/// Изважда диалог за избор на gbak.exe за употреба
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOFD3_Click(object sender, System.EventArgs e)
		{
			string tmp;
			// An empty result means the dialog was cancelled, and the current gbak path is kept.
			tmp= UserInputDialog.GetFile("Firebird Backup tool (gbak.exe)|gbak.exe");
			if(tmp!=""){txtGbak.Text=tmp;}
		}//btnOFD3_Click

		/// <summary>
		/// Изважда диалог за избор на работно състояние (хост:път:потребител:парола)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnGiveMeList_Click(object sender, System.EventArgs e)
		{
			GbakBackupInfoSelect P=new GbakBackupInfoSelect();
			if(P.ShowDialog()==DialogResult.Cancel)
			{
				return;
			}
			// Expects at least one selected row. The cells are read as host, user, encrypted
			// password and database path.
			DataGridViewRow R=P.dgvBackUpInfos.SelectedRows[0];
			txtFBHost.Text=(string)R.Cells[0].Value;
			txtFBUser.Text=(string)R.Cells[1].Value;
			txtFBPass.Text=Security.DecryptStr((string)R.Cells[2].Value,"ENCRYPTION_KEY_PLACEHOLDER");
			cbFbPath.Text=(string)R.Cells[3].Value;
		}//btnGiveMeList_Click
		#endregion

		/// <summary>
		/// Guard за достъп до LZMA параметри в зависимост дали добре е отбелязан бутонът за LZMA архив или не
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rbLZMA_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires whenever the radio's state changes, checked or unchecked. The
			// LZMA options and the on-the-fly box follow the state, and &= clears on-the-fly when
			// LZMA is unchecked.
			this.gbLZMA.Enabled=this.rbLZMA.Checked;
			// Replace swaps the extension text anywhere in the path: D:\b\db.zip becomes
			// D:\b\db.lzma.
			this.txtBackUpName.Text=this.txtBackUpName.Text.Replace(".zip",".lzma");
			this.txtBackUpName.Text=this.txtBackUpName.Text.Replace(".fbk",".lzma");
			this.cbRamBasedBackup.Enabled=this.rbLZMA.Checked;
			this.cbRamBasedBackup.Checked&=this.rbLZMA.Checked;
		}//rbLZMA_CheckedChanged

		/// <summary>
		/// Guard за достъп до ZIP параметри. Дали ZIP бутонът е отбелязан или не
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rbZIP_CheckedChanged(object sender, System.EventArgs e)
		{
			// The ZIP level is only editable while ZIP is selected.
			this.nudZip.Enabled=this.rbZIP.Checked;
			this.txtBackUpName.Text=this.txtBackUpName.Text.Replace(".fbk",".zip");
			this.txtBackUpName.Text=this.txtBackUpName.Text.Replace(".lzma",".zip");
		}//rbZIP_CheckedChanged

		/// <summary>
		/// Guard за достъп до бутонът за папката, която да съдържа временните файлове
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rbNC_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtBackUpName.Text=this.txtBackUpName.Text.Replace(".zip",".fbk");
			this.txtBackUpName.Text=this.txtBackUpName.Text.Replace(".lzma",".fbk");
			// In no-compression mode no temp file is written, so the temp-folder browse button is
			// disabled.
			btnFBD.Enabled=!this.rbNC.Checked;
		}//rbNC_CheckedChanged
		/// <summary>
		/// На всеки 500 милисекунди проверява размера на временният файл и размера на получваното .fbk при декомпресиране/архивиране
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		#region Timer
		private void tmrStatus_Tick(object sender, System.EventArgs e)
		{
			// Temp size is shown only when a temp file is expected. Then either the LZMA counters
			// or the final archive size is shown, depending on the mode.
			if(!this.cbRamBasedBackup.Checked && TempFileInfo!=null)
			{
				// FileInfo caches Exists and Length after its first read; without Refresh the
				// labels would keep their first value.
				TempFileInfo.Refresh();
				if(TempFileInfo.Exists)
				{
					lblTempFileSize.Text=Formats.AbsSize(TempFileInfo.Length);
				}
			}
			if(this.rbLZMA.Checked)
			{
				if(LZMAP!=null)
				{
					lblLZMA_InBytes.Text=Formats.AbsSize(LZMAP.InBytes);
					lblLZMA_OutBytes.Text=Formats.AbsSize(LZMAP.OutBytes);
				}
			}
			else
			{
				if(BackupFileInfo!=null)
				{
					BackupFileInfo.Refresh();
					if(BackupFileInfo.Exists)
					{
						lblBackUpSize.Text=Formats.AbsSize(BackupFileInfo.Length);
					}
				}
			}
		}//tmrStatus_Tick
		/// <summary>
		/// Пуска таймерът
		/// </summary>
		private delegate void TimerDelegate();
		/// <summary>
		/// Invoke runs the method again on the UI thread and waits for it, so the Windows Forms
		/// timer is started, and ticks, on that thread; the status group is shown there too.
		/// </summary>
		private void StartTimer()
		{
			if(InvokeRequired)
			{//ако не може директен достъп до формата
				TimerDelegate TD=new TimerDelegate(StartTimer);
				this.Invoke(TD);
				return;
			}//ако не може директен достъп до формата
			tmrStatus.Start();
			gbStatus.Visible=true;
		}//StartTimer
		
		/// <summary>
		/// Спира таймерът
		/// </summary>
		private void StopTimer()
		{
			// Uses the same forwarding as StartTimer, and calls Stop only if the timer is running.
			if(InvokeRequired)
			{//ако не може директен достъп до формата
				TimerDelegate TD=new TimerDelegate(StopTimer);
				this.Invoke(TD);
				return;
			}//ако не може директен достъп до формата
			if(tmrStatus.Enabled)
			{
				tmrStatus.Stop();
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which holds the tooltip and the timer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Insanity.GbakBackUp));
			this.btnOFD3 = new System.Windows.Forms.Button();
			this.txtGbak = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.cbCompression = new System.Windows.Forms.CheckBox();
			this.cbMetadata = new System.Windows.Forms.CheckBox();
			this.cbIgnoreLimbo = new System.Windows.Forms.CheckBox();
			this.cbIgnoreChecksum = new System.Windows.Forms.CheckBox();
			this.cbExtToInt = new System.Windows.Forms.CheckBox();
			this.cbGC = new System.Windows.Forms.CheckBox();
			this.cbTransportable = new System.Windows.Forms.CheckBox();
			this.btnSFD = new System.Windows.Forms.Button();
			this.btnCreateBackUp = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtBackUpName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnFBD = new System.Windows.Forms.Button();
			this.txtTempDir = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnGiveMeList = new System.Windows.Forms.Button();
			this.nudLZMA_CM = new System.Windows.Forms.NumericUpDown();
			this.nudLZMA_D = new System.Windows.Forms.NumericUpDown();
			this.rbZIP = new System.Windows.Forms.RadioButton();
			this.rbLZMA = new System.Windows.Forms.RadioButton();
			this.rbNC = new System.Windows.Forms.RadioButton();
			this.cbFTP = new System.Windows.Forms.CheckBox();
			this.txtFBHost = new System.Windows.Forms.TextBox();
			this.txtFBUser = new System.Windows.Forms.TextBox();
			this.txtFBPass = new System.Windows.Forms.TextBox();
			this.cbRamBasedBackup = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.cbFbPath = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.nudLZMA_FB = new System.Windows.Forms.NumericUpDown();
			this.label28 = new System.Windows.Forms.Label();
			this.nudLZMA_LCB = new System.Windows.Forms.NumericUpDown();
			this.label29 = new System.Windows.Forms.Label();
			this.nudLZMA_LPB = new System.Windows.Forms.NumericUpDown();
			this.label30 = new System.Windows.Forms.Label();
			this.nudLZMA_PB = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.dudLZMA_MF = new System.Windows.Forms.DomainUpDown();
			this.gbLZMA = new System.Windows.Forms.GroupBox();
			this.nudZip = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbSendByMail = new System.Windows.Forms.CheckBox();
			this.gbStatus = new System.Windows.Forms.GroupBox();
			this.lblLZMA_OutBytes = new System.Windows.Forms.Label();
			this.lblLZMA_InBytes = new System.Windows.Forms.Label();
			this.lblLZMA_Out = new System.Windows.Forms.Label();
			this.lblLZMA_In = new System.Windows.Forms.Label();
			this.lblBackUpSize = new System.Windows.Forms.Label();
			this.lblTempFileSize = new System.Windows.Forms.Label();
			this.lblOutFileSize = new System.Windows.Forms.Label();
			this.lblInFileSize = new System.Windows.Forms.Label();
			this.tmrStatus = new System.Windows.Forms.Timer(this.components);
			this.groupBox5.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_CM)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_D)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_FB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LCB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LPB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_PB)).BeginInit();
			this.gbLZMA.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudZip)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.gbStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOFD3
			// 
			this.btnOFD3.Image = ((System.Drawing.Image)(resources.GetObject("btnOFD3.Image")));
			this.btnOFD3.Location = new System.Drawing.Point(496, 31);
			this.btnOFD3.Name = "btnOFD3";
			this.btnOFD3.Size = new System.Drawing.Size(32, 20);
			this.btnOFD3.TabIndex = 9;
			this.toolTip1.SetToolTip(this.btnOFD3, "Изважда диалог за избор на файл");
			this.btnOFD3.UseVisualStyleBackColor = true;
			this.btnOFD3.Click += new System.EventHandler(this.btnOFD3_Click);
			// 
			// txtGbak
			// 
			this.txtGbak.Location = new System.Drawing.Point(6, 32);
			this.txtGbak.Name = "txtGbak";
			this.txtGbak.ReadOnly = true;
			this.txtGbak.Size = new System.Drawing.Size(484, 20);
			this.txtGbak.TabIndex = 8;
			this.txtGbak.Text = "C:\\Program Files\\Firebird\\Firebird_2_0\\bin\\gbak.exe";
			this.toolTip1.SetToolTip(this.txtGbak, "Пълен път до gbak.exe, който да бъде използван при архивирането");
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 16);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(83, 13);
			this.label15.TabIndex = 7;
			this.label15.Text = "&Място на Gbak";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.cbCompression);
			this.groupBox5.Controls.Add(this.cbMetadata);
			this.groupBox5.Controls.Add(this.cbIgnoreLimbo);
			this.groupBox5.Controls.Add(this.cbIgnoreChecksum);
			this.groupBox5.Controls.Add(this.cbExtToInt);
			this.groupBox5.Controls.Add(this.cbGC);
			this.groupBox5.Controls.Add(this.cbTransportable);
			this.groupBox5.Location = new System.Drawing.Point(367, 12);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(179, 206);
			this.groupBox5.TabIndex = 6;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Опции (gbak)";
			// 
			// cbCompression
			// 
			this.cbCompression.AutoSize = true;
			this.cbCompression.Checked = true;
			this.cbCompression.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbCompression.Location = new System.Drawing.Point(6, 157);
			this.cbCompression.Name = "cbCompression";
			this.cbCompression.Size = new System.Drawing.Size(116, 17);
			this.cbCompression.TabIndex = 6;
			this.cbCompression.Text = "Компреси&я (gbak)";
			this.toolTip1.SetToolTip(this.cbCompression, "Включва компресирането през gbak.exe (води до по-малък краен файл).");
			this.cbCompression.UseVisualStyleBackColor = true;
			// 
			// cbMetadata
			// 
			this.cbMetadata.AutoSize = true;
			this.cbMetadata.Location = new System.Drawing.Point(6, 134);
			this.cbMetadata.Name = "cbMetadata";
			this.cbMetadata.Size = new System.Drawing.Size(87, 17);
			this.cbMetadata.TabIndex = 5;
			this.cbMetadata.Text = "С&амо схема";
			this.toolTip1.SetToolTip(this.cbMetadata, "Архивира единствено \"скелета\" на базата данни без никакви данни към него");
			this.cbMetadata.UseVisualStyleBackColor = true;
			// 
			// cbIgnoreLimbo
			// 
			this.cbIgnoreLimbo.AutoSize = true;
			this.cbIgnoreLimbo.Location = new System.Drawing.Point(6, 111);
			this.cbIgnoreLimbo.Name = "cbIgnoreLimbo";
			this.cbIgnoreLimbo.Size = new System.Drawing.Size(112, 17);
			this.cbIgnoreLimbo.TabIndex = 4;
			this.cbIgnoreLimbo.Text = "Игнорира&й Limbo";
			this.toolTip1.SetToolTip(this.cbIgnoreLimbo, "Игнорира транзакциите в LIMBO състояние.");
			this.cbIgnoreLimbo.UseVisualStyleBackColor = true;
			// 
			// cbIgnoreChecksum
			// 
			this.cbIgnoreChecksum.AutoSize = true;
			this.cbIgnoreChecksum.Location = new System.Drawing.Point(6, 88);
			this.cbIgnoreChecksum.Name = "cbIgnoreChecksum";
			this.cbIgnoreChecksum.Size = new System.Drawing.Size(137, 17);
			this.cbIgnoreChecksum.TabIndex = 3;
			this.cbIgnoreChecksum.Text = "Игнорирай чекс&умата";
			this.toolTip1.SetToolTip(this.cbIgnoreChecksum, "Игнорира невярна чексума на полученият архив (може да доведе до некоректен такъв" +
				")");
			this.cbIgnoreChecksum.UseVisualStyleBackColor = true;
			// 
			// cbExtToInt
			// 
			this.cbExtToInt.AutoSize = true;
			this.cbExtToInt.Location = new System.Drawing.Point(6, 64);
			this.cbExtToInt.Name = "cbExtToInt";
			this.cbExtToInt.Size = new System.Drawing.Size(170, 17);
			this.cbExtToInt.TabIndex = 2;
			this.cbExtToInt.Text = "В&ъншни->Вътрешни таблици";
			this.toolTip1.SetToolTip(this.cbExtToInt, "Архивира външните файлове като вътрешни за базата файлове.");
			this.cbExtToInt.UseVisualStyleBackColor = true;
			// 
			// cbGC
			// 
			this.cbGC.AutoSize = true;
			this.cbGC.Checked = true;
			this.cbGC.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbGC.Location = new System.Drawing.Point(6, 42);
			this.cbGC.Name = "cbGC";
			this.cbGC.Size = new System.Drawing.Size(86, 17);
			this.cbGC.TabIndex = 1;
			this.cbGC.Text = "По&чистване";
			this.toolTip1.SetToolTip(this.cbGC, "Извършва се почистване на \"боклуците\" по базата. Отнема малко повече време, но н" +
				"амалява физическият размер на архивът и евентуално разпънатата от него база.");
			this.cbGC.UseVisualStyleBackColor = true;
			// 
			// cbTransportable
			// 
			this.cbTransportable.AutoSize = true;
			this.cbTransportable.Checked = true;
			this.cbTransportable.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbTransportable.Location = new System.Drawing.Point(6, 19);
			this.cbTransportable.Name = "cbTransportable";
			this.cbTransportable.Size = new System.Drawing.Size(110, 17);
			this.cbTransportable.TabIndex = 0;
			this.cbTransportable.Text = "П&реносим архив";
			this.toolTip1.SetToolTip(this.cbTransportable, "Създава платформено независим архив (в противен случай е гарантирано разпъването" +
				" само върху сървърът, на който е създаден архивът)");
			this.cbTransportable.UseVisualStyleBackColor = true;
			// 
			// btnSFD
			// 
			this.btnSFD.Image = ((System.Drawing.Image)(resources.GetObject("btnSFD.Image")));
			this.btnSFD.Location = new System.Drawing.Point(496, 109);
			this.btnSFD.Name = "btnSFD";
			this.btnSFD.Size = new System.Drawing.Size(32, 20);
			this.btnSFD.TabIndex = 15;
			this.toolTip1.SetToolTip(this.btnSFD, "Изважда диалог за избор на файл");
			this.btnSFD.UseVisualStyleBackColor = true;
			this.btnSFD.Click += new System.EventHandler(this.btnSFD_Click);
			// 
			// btnCreateBackUp
			// 
			this.btnCreateBackUp.Image = ((System.Drawing.Image)(resources.GetObject("btnCreateBackUp.Image")));
			this.btnCreateBackUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCreateBackUp.Location = new System.Drawing.Point(593, 349);
			this.btnCreateBackUp.Name = "btnCreateBackUp";
			this.btnCreateBackUp.Size = new System.Drawing.Size(83, 23);
			this.btnCreateBackUp.TabIndex = 10;
			this.btnCreateBackUp.Text = "Архи&вирай";
			this.btnCreateBackUp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip(this.btnCreateBackUp, "Започва процедурата по архивирането");
			this.btnCreateBackUp.UseVisualStyleBackColor = true;
			this.btnCreateBackUp.Click += new System.EventHandler(this.btnCreateBackUp_Click);
			// 
			// btnExit
			// 
			this.btnExit.Image = global::Insanity.Properties.Resources.delete_16x16;
			this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnExit.Location = new System.Drawing.Point(682, 349);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(83, 23);
			this.btnExit.TabIndex = 11;
			this.btnExit.Text = "&Отказ";
			this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip(this.btnExit, "Затваря прозорецът");
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnSFD);
			this.groupBox1.Controls.Add(this.txtBackUpName);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.btnFBD);
			this.groupBox1.Controls.Add(this.txtTempDir);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label15);
			this.groupBox1.Controls.Add(this.txtGbak);
			this.groupBox1.Controls.Add(this.btnOFD3);
			this.groupBox1.Location = new System.Drawing.Point(12, 224);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(534, 148);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Пътища";
			// 
			// txtBackUpName
			// 
			this.txtBackUpName.Location = new System.Drawing.Point(6, 110);
			this.txtBackUpName.Name = "txtBackUpName";
			this.txtBackUpName.ReadOnly = true;
			this.txtBackUpName.Size = new System.Drawing.Size(484, 20);
			this.txtBackUpName.TabIndex = 14;
			this.toolTip1.SetToolTip(this.txtBackUpName, "Пълен път до архивът, който трябва да бъде създаден");
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 94);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "&Име на Архив";
			// 
			// btnFBD
			// 
			this.btnFBD.Image = ((System.Drawing.Image)(resources.GetObject("btnFBD.Image")));
			this.btnFBD.Location = new System.Drawing.Point(496, 70);
			this.btnFBD.Name = "btnFBD";
			this.btnFBD.Size = new System.Drawing.Size(32, 20);
			this.btnFBD.TabIndex = 12;
			this.toolTip1.SetToolTip(this.btnFBD, "Изважда диалог за избор на папка");
			this.btnFBD.UseVisualStyleBackColor = true;
			this.btnFBD.Click += new System.EventHandler(this.btnFBD_Click);
			// 
			// txtTempDir
			// 
			this.txtTempDir.Location = new System.Drawing.Point(6, 71);
			this.txtTempDir.Name = "txtTempDir";
			this.txtTempDir.ReadOnly = true;
			this.txtTempDir.Size = new System.Drawing.Size(484, 20);
			this.txtTempDir.TabIndex = 11;
			this.toolTip1.SetToolTip(this.txtTempDir, "Директория, която да съдържа междинните файлове при архивиране");
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 55);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(123, 13);
			this.label1.TabIndex = 10;
			this.label1.Text = "Време&нна Директория";
			// 
			// btnGiveMeList
			// 
			this.btnGiveMeList.Image = global::Insanity.Properties.Resources.ico_alpha_Lens_24x24;
			this.btnGiveMeList.Location = new System.Drawing.Point(304, 13);
			this.btnGiveMeList.Name = "btnGiveMeList";
			this.btnGiveMeList.Size = new System.Drawing.Size(39, 42);
			this.btnGiveMeList.TabIndex = 7;
			this.toolTip1.SetToolTip(this.btnGiveMeList, "Показва списък с валидните конфигурации за Gbak");
			this.btnGiveMeList.UseVisualStyleBackColor = true;
			this.btnGiveMeList.Click += new System.EventHandler(this.btnGiveMeList_Click);
			// 
			// nudLZMA_CM
			// 
			this.nudLZMA_CM.Location = new System.Drawing.Point(162, 23);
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
			// nudLZMA_D
			// 
			this.nudLZMA_D.Location = new System.Drawing.Point(162, 153);
			this.nudLZMA_D.Maximum = new decimal(new int[] {
															   30,
															   0,
															   0,
															   0});
			this.nudLZMA_D.Name = "nudLZMA_D";
			this.nudLZMA_D.Size = new System.Drawing.Size(42, 20);
			this.nudLZMA_D.TabIndex = 23;
			this.toolTip1.SetToolTip(this.nudLZMA_D, "Размер на речника. По-голям речник=по-малък краен файл, но увеличава използваното" +
				" количество RAM. При файлове <100MB речник над 23 рядко дава повече от 1 MB раз" +
				"лика за крайният резултат.");
			this.nudLZMA_D.Value = new decimal(new int[] {
															 23,
															 0,
															 0,
															 0});
			// 
			// rbZIP
			// 
			this.rbZIP.AutoSize = true;
			this.rbZIP.Location = new System.Drawing.Point(169, 32);
			this.rbZIP.Name = "rbZIP";
			this.rbZIP.Size = new System.Drawing.Size(102, 17);
			this.rbZIP.TabIndex = 17;
			this.rbZIP.Text = "ZIP Компресия";
			this.toolTip1.SetToolTip(this.rbZIP, "Да бъде създаден ZIP архив със съответното ниво на компресия");
			this.rbZIP.UseVisualStyleBackColor = true;
			this.rbZIP.CheckedChanged += new System.EventHandler(this.rbZIP_CheckedChanged);
			// 
			// rbLZMA
			// 
			this.rbLZMA.AutoSize = true;
			this.rbLZMA.Checked = true;
			this.rbLZMA.Location = new System.Drawing.Point(169, 55);
			this.rbLZMA.Name = "rbLZMA";
			this.rbLZMA.Size = new System.Drawing.Size(114, 17);
			this.rbLZMA.TabIndex = 18;
			this.rbLZMA.TabStop = true;
			this.rbLZMA.Text = "LZMA Компресия";
			this.toolTip1.SetToolTip(this.rbLZMA, "Да бъде създаден LZMA (7zip) архив със съответните настройки. Изисква повече ре" +
				"сурс, но постига по-малък размер на архивът");
			this.rbLZMA.UseVisualStyleBackColor = true;
			this.rbLZMA.CheckedChanged += new System.EventHandler(this.rbLZMA_CheckedChanged);
			// 
			// rbNC
			// 
			this.rbNC.AutoSize = true;
			this.rbNC.Location = new System.Drawing.Point(169, 9);
			this.rbNC.Name = "rbNC";
			this.rbNC.Size = new System.Drawing.Size(103, 17);
			this.rbNC.TabIndex = 19;
			this.rbNC.Text = "Без компресия";
			this.toolTip1.SetToolTip(this.rbNC, "Да бъде създаден .fbk файл без допълнителна компресия");
			this.rbNC.UseVisualStyleBackColor = true;
			this.rbNC.CheckedChanged += new System.EventHandler(this.rbNC_CheckedChanged);
			// 
			// cbFTP
			// 
			this.cbFTP.AutoSize = true;
			this.cbFTP.Location = new System.Drawing.Point(6, 12);
			this.cbFTP.Name = "cbFTP";
			this.cbFTP.Size = new System.Drawing.Size(157, 17);
			this.cbFTP.TabIndex = 20;
			this.cbFTP.Text = "Ъплоудни архивът по FTP";
			this.toolTip1.SetToolTip(this.cbFTP, "Ъплоудване на архивът след успешно създаване");
			this.cbFTP.UseVisualStyleBackColor = true;
			// 
			// txtFBHost
			// 
			this.txtFBHost.Location = new System.Drawing.Point(43, 12);
			this.txtFBHost.Name = "txtFBHost";
			this.txtFBHost.Size = new System.Drawing.Size(255, 20);
			this.txtFBHost.TabIndex = 1;
			this.txtFBHost.Text = "127.0.0.1";
			this.toolTip1.SetToolTip(this.txtFBHost, "Адрес на Firebird сървърът");
			// 
			// txtFBUser
			// 
			this.txtFBUser.Location = new System.Drawing.Point(43, 65);
			this.txtFBUser.Name = "txtFBUser";
			this.txtFBUser.Size = new System.Drawing.Size(255, 20);
			this.txtFBUser.TabIndex = 5;
			this.toolTip1.SetToolTip(this.txtFBUser, "Потребител за Firebird сървърът");
			// 
			// txtFBPass
			// 
			this.txtFBPass.Location = new System.Drawing.Point(43, 91);
			this.txtFBPass.Name = "txtFBPass";
			this.txtFBPass.PasswordChar = '*';
			this.txtFBPass.Size = new System.Drawing.Size(255, 20);
			this.txtFBPass.TabIndex = 6;
			this.toolTip1.SetToolTip(this.txtFBPass, "Парола за Firebird сървърът");
			// 
			// cbRamBasedBackup
			// 
			this.cbRamBasedBackup.AutoSize = true;
			this.cbRamBasedBackup.ForeColor = System.Drawing.Color.Red;
			this.cbRamBasedBackup.Location = new System.Drawing.Point(6, 55);
			this.cbRamBasedBackup.Name = "cbRamBasedBackup";
			this.cbRamBasedBackup.Size = new System.Drawing.Size(71, 17);
			this.cbRamBasedBackup.TabIndex = 22;
			this.cbRamBasedBackup.Text = "On the fly";
			this.toolTip1.SetToolTip(this.cbRamBasedBackup, resources.GetString("cbRamBasedBackup.ToolTip"));
			this.cbRamBasedBackup.UseVisualStyleBackColor = true;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 16);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(31, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "&Хост";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 42);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(27, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "&Път";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(6, 68);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(29, 13);
			this.label11.TabIndex = 4;
			this.label11.Text = "&User";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 94);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(30, 13);
			this.label12.TabIndex = 7;
			this.label12.Text = "&Pass";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cbFbPath);
			this.groupBox4.Controls.Add(this.btnGiveMeList);
			this.groupBox4.Controls.Add(this.label12);
			this.groupBox4.Controls.Add(this.txtFBPass);
			this.groupBox4.Controls.Add(this.txtFBUser);
			this.groupBox4.Controls.Add(this.label11);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Controls.Add(this.txtFBHost);
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Location = new System.Drawing.Point(12, 12);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(349, 119);
			this.groupBox4.TabIndex = 5;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "База";
			// 
			// cbFbPath
			// 
			this.cbFbPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.cbFbPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cbFbPath.FormattingEnabled = true;
			this.cbFbPath.Location = new System.Drawing.Point(43, 38);
			this.cbFbPath.Name = "cbFbPath";
			this.cbFbPath.Size = new System.Drawing.Size(255, 21);
			this.cbFbPath.TabIndex = 8;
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
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(10, 51);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(78, 13);
			this.label27.TabIndex = 14;
			this.label27.Text = "Бързи Битове";
			// 
			// nudLZMA_FB
			// 
			this.nudLZMA_FB.Location = new System.Drawing.Point(162, 50);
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
			// label28
			// 
			this.label28.AutoSize = true;
			this.label28.Location = new System.Drawing.Point(10, 103);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(142, 13);
			this.label28.TabIndex = 16;
			this.label28.Text = "Буквални контекст-битове";
			// 
			// nudLZMA_LCB
			// 
			this.nudLZMA_LCB.Location = new System.Drawing.Point(162, 101);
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
			// label29
			// 
			this.label29.AutoSize = true;
			this.label29.Location = new System.Drawing.Point(10, 128);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(114, 13);
			this.label29.TabIndex = 18;
			this.label29.Text = "Буквални пос-битове";
			// 
			// nudLZMA_LPB
			// 
			this.nudLZMA_LPB.Location = new System.Drawing.Point(162, 127);
			this.nudLZMA_LPB.Maximum = new decimal(new int[] {
																 4,
																 0,
																 0,
																 0});
			this.nudLZMA_LPB.Name = "nudLZMA_LPB";
			this.nudLZMA_LPB.Size = new System.Drawing.Size(42, 20);
			this.nudLZMA_LPB.TabIndex = 19;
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
			// nudLZMA_PB
			// 
			this.nudLZMA_PB.Location = new System.Drawing.Point(162, 75);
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
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 155);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(43, 13);
			this.label4.TabIndex = 22;
			this.label4.Text = "Речник";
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
			// dudLZMA_MF
			// 
			this.dudLZMA_MF.Items.Add("bt2");
			this.dudLZMA_MF.Items.Add("bt4");
			this.dudLZMA_MF.Location = new System.Drawing.Point(162, 179);
			this.dudLZMA_MF.Name = "dudLZMA_MF";
			this.dudLZMA_MF.Size = new System.Drawing.Size(42, 20);
			this.dudLZMA_MF.Sorted = true;
			this.dudLZMA_MF.TabIndex = 25;
			this.dudLZMA_MF.Text = "bt4";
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
			this.gbLZMA.Location = new System.Drawing.Point(552, 12);
			this.gbLZMA.Name = "gbLZMA";
			this.gbLZMA.Size = new System.Drawing.Size(210, 206);
			this.gbLZMA.TabIndex = 13;
			this.gbLZMA.TabStop = false;
			this.gbLZMA.Text = "Опции (LZMA)";
			// 
			// nudZip
			// 
			this.nudZip.Enabled = false;
			this.nudZip.Location = new System.Drawing.Point(307, 32);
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
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(268, 34);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(33, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "Ниво";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbRamBasedBackup);
			this.groupBox2.Controls.Add(this.cbSendByMail);
			this.groupBox2.Controls.Add(this.cbFTP);
			this.groupBox2.Controls.Add(this.rbNC);
			this.groupBox2.Controls.Add(this.rbLZMA);
			this.groupBox2.Controls.Add(this.rbZIP);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.nudZip);
			this.groupBox2.Location = new System.Drawing.Point(12, 137);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(349, 81);
			this.groupBox2.TabIndex = 16;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Допълнителни опции";
			// 
			// cbSendByMail
			// 
			this.cbSendByMail.AutoSize = true;
			this.cbSendByMail.Location = new System.Drawing.Point(6, 32);
			this.cbSendByMail.Name = "cbSendByMail";
			this.cbSendByMail.Size = new System.Drawing.Size(158, 17);
			this.cbSendByMail.TabIndex = 21;
			this.cbSendByMail.Text = "Изпрати архивът по e-mail";
			this.cbSendByMail.UseVisualStyleBackColor = true;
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
			this.gbStatus.Location = new System.Drawing.Point(552, 224);
			this.gbStatus.Name = "gbStatus";
			this.gbStatus.Size = new System.Drawing.Size(210, 119);
			this.gbStatus.TabIndex = 17;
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
			this.lblTempFileSize.Visible = false;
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
			this.lblInFileSize.Visible = false;
			// 
			// tmrStatus
			// 
			this.tmrStatus.Interval = 500;
			this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
			// 
			// GbakBackUp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(775, 384);
			this.Controls.Add(this.gbStatus);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.gbLZMA);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.btnCreateBackUp);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(783, 418);
			this.MinimumSize = new System.Drawing.Size(783, 418);
			this.Name = "GbakBackUp";
			this.ShowInTaskbar = false;
			this.Text = "Създаване на архив с gbak.exe";
			this.Load += new System.EventHandler(this.GbakBackUp_Load);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_CM)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_D)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_FB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LCB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_LPB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLZMA_PB)).EndInit();
			this.gbLZMA.ResumeLayout(false);
			this.gbLZMA.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudZip)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.gbStatus.ResumeLayout(false);
			this.gbStatus.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
