using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Microsoft.Win32;
using InsanityService;

namespace Insanity
{
    /// <summary>
    /// The main window: the backup files of the gbak and nbackup folders, the commands that open
    /// the dialogs, the disk usage of each schedule and the service's status.
    /// </summary>
    public class MainForm : Form
    {
        private const string InsanityKey = @"software\callaren\Insanity";
        private const string SchedulesKey = InsanityKey + @"\schedules";
        /// <summary>
        /// Static and registered only once per process, because registering a second channel with
        /// the same name throws.
        /// </summary>
        private static IpcClientChannel StatusChannel;

        private ToolStrip tsCommands;
        private ToolStripButton tsbGbak;
        private ToolStripButton tsbNBackup;
        private ToolStripButton tsbRestore;
        private ToolStripButton tsbUpload;
        private ToolStripButton tsbMail;
        private ToolStripButton tsbNewSchedule;
        private ToolStripButton tsbEditSchedule;
        private ToolStripButton tsbRefresh;
        private ListView lvFiles;
        private ColumnHeader chName;
        private ColumnHeader chSize;
        private ColumnHeader chModified;
        private ColumnHeader chCreated;
        private ColumnHeader chArchive;
        private ColumnHeader chReadOnly;
        private TabControl tcDiskUsage;
        private StatusStrip ssService;
        private ToolStripStatusLabel tsslService;
        private Timer tmrStatus;
        private System.ComponentModel.IContainer components;
        private MainListViewColumnSorter lvSorter = new MainListViewColumnSorter();
        private string NbackupDir;

        public MainForm()
        {
            InitializeComponent();
            // Set before the first fill so the sorter places items as they are added.
            lvFiles.ListViewItemSorter = lvSorter;
            RefreshAll();
            ShowServiceStatus();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tsCommands = new System.Windows.Forms.ToolStrip();
            this.tsbGbak = new System.Windows.Forms.ToolStripButton();
            this.tsbNBackup = new System.Windows.Forms.ToolStripButton();
            this.tsbRestore = new System.Windows.Forms.ToolStripButton();
            this.tsbUpload = new System.Windows.Forms.ToolStripButton();
            this.tsbMail = new System.Windows.Forms.ToolStripButton();
            this.tsbNewSchedule = new System.Windows.Forms.ToolStripButton();
            this.tsbEditSchedule = new System.Windows.Forms.ToolStripButton();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.lvFiles = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chSize = new System.Windows.Forms.ColumnHeader();
            this.chModified = new System.Windows.Forms.ColumnHeader();
            this.chCreated = new System.Windows.Forms.ColumnHeader();
            this.chArchive = new System.Windows.Forms.ColumnHeader();
            this.chReadOnly = new System.Windows.Forms.ColumnHeader();
            this.tcDiskUsage = new System.Windows.Forms.TabControl();
            this.ssService = new System.Windows.Forms.StatusStrip();
            this.tsslService = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrStatus = new System.Windows.Forms.Timer(this.components);
            this.tsCommands.SuspendLayout();
            this.ssService.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsCommands
            // 
            this.tsCommands.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbGbak,
            this.tsbNBackup,
            this.tsbRestore,
            this.tsbUpload,
            this.tsbMail,
            this.tsbNewSchedule,
            this.tsbEditSchedule,
            this.tsbRefresh});
            this.tsCommands.Location = new System.Drawing.Point(0, 0);
            this.tsCommands.Name = "tsCommands";
            this.tsCommands.Size = new System.Drawing.Size(944, 25);
            // 
            // tsbGbak
            // 
            this.tsbGbak.Name = "tsbGbak";
            this.tsbGbak.Text = "Нов архив (gbak)";
            this.tsbGbak.Click += new System.EventHandler(this.tsbGbak_Click);
            // 
            // tsbNBackup
            // 
            this.tsbNBackup.Name = "tsbNBackup";
            this.tsbNBackup.Text = "Нов архив (nbackup)";
            this.tsbNBackup.Click += new System.EventHandler(this.tsbNBackup_Click);
            // 
            // tsbRestore
            // 
            this.tsbRestore.Name = "tsbRestore";
            this.tsbRestore.Text = "Възстановяване";
            this.tsbRestore.Click += new System.EventHandler(this.tsbRestore_Click);
            // 
            // tsbUpload
            // 
            this.tsbUpload.Name = "tsbUpload";
            this.tsbUpload.Text = "Качване по FTP";
            this.tsbUpload.Click += new System.EventHandler(this.tsbUpload_Click);
            // 
            // tsbMail
            // 
            this.tsbMail.Name = "tsbMail";
            this.tsbMail.Text = "Изпращане по поща";
            this.tsbMail.Click += new System.EventHandler(this.tsbMail_Click);
            // 
            // tsbNewSchedule
            // 
            this.tsbNewSchedule.Name = "tsbNewSchedule";
            this.tsbNewSchedule.Text = "Нов график";
            this.tsbNewSchedule.Click += new System.EventHandler(this.tsbNewSchedule_Click);
            // 
            // tsbEditSchedule
            // 
            this.tsbEditSchedule.Name = "tsbEditSchedule";
            this.tsbEditSchedule.Text = "Промяна на графика";
            this.tsbEditSchedule.Click += new System.EventHandler(this.tsbEditSchedule_Click);
            // 
            // tsbRefresh
            // 
            this.tsbRefresh.Name = "tsbRefresh";
            this.tsbRefresh.Text = "Обнови";
            this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
            // 
            // lvFiles
            // 
            this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chSize,
            this.chModified,
            this.chCreated,
            this.chArchive,
            this.chReadOnly});
            this.lvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.HideSelection = false;
            this.lvFiles.MultiSelect = false;
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.View = System.Windows.Forms.View.Details;
            this.lvFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFiles_ColumnClick);
            // 
            // chName
            // 
            this.chName.Text = "Име";
            this.chName.Width = 460;
            // 
            // chSize
            // 
            this.chSize.Text = "Размер";
            this.chSize.Width = 90;
            // 
            // chModified
            // 
            this.chModified.Text = "Променен";
            this.chModified.Width = 140;
            // 
            // chCreated
            // 
            this.chCreated.Text = "Създаден";
            this.chCreated.Width = 140;
            // 
            // chArchive
            // 
            this.chArchive.Text = "Архивен";
            this.chArchive.Width = 70;
            // 
            // chReadOnly
            // 
            this.chReadOnly.Text = "Само за четене";
            this.chReadOnly.Width = 100;
            // 
            // tcDiskUsage
            // 
            this.tcDiskUsage.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tcDiskUsage.Name = "tcDiskUsage";
            this.tcDiskUsage.Size = new System.Drawing.Size(944, 216);
            // 
            // ssService
            // 
            this.ssService.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslService});
            this.ssService.Name = "ssService";
            // 
            // tsslService
            // 
            this.tsslService.Name = "tsslService";
            this.tsslService.Spring = true;
            this.tsslService.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrStatus
            // 
            this.tmrStatus.Enabled = true;
            this.tmrStatus.Interval = 5000;
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1180, 600);
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.tcDiskUsage);
            this.Controls.Add(this.ssService);
            this.Controls.Add(this.tsCommands);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Insanity";
            this.tsCommands.ResumeLayout(false);
            this.tsCommands.PerformLayout();
            this.ssService.ResumeLayout(false);
            this.ssService.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void RefreshAll()
        {
            string GbakDir = lannoLio.Defaults.GetDefaultGbakDir();
            NbackupDir = lannoLio.Defaults.GetDefaultNbackupDir();
            using (RegistryKey Reg = Registry.LocalMachine.OpenSubKey(InsanityKey, false))
            {
                if (Reg != null)
                {
                    // A value stored as a non-string type makes the cast throw; a missing value
                    // keeps the default from Defaults.
                    GbakDir = (string)Reg.GetValue("BackupDir", GbakDir);
                    NbackupDir = (string)Reg.GetValue("N_BackupDir", NbackupDir);
                }
            }

            lvFiles.BeginUpdate();
            lvFiles.Items.Clear();
            // If both settings name the same folder, its files are listed twice.
            foreach (string Dir in new string[] { GbakDir, NbackupDir })
            {
                // A missing folder is skipped instead of making GetFiles throw.
                if (!Directory.Exists(Dir))
                    continue;
                // AllDirectories also takes in the lvl subfolders that the restore command checks
                // for.
                foreach (string s in Directory.GetFiles(Dir, "*.*", SearchOption.AllDirectories))
                {
                    FileInfo F = new FileInfo(s);
                    // The comparison is case-sensitive, so for example ".ZIP" files are not
                    // listed.
                    if (F.Extension != ".zip" && F.Extension != ".lzma" && F.Extension != ".fbk" && F.Extension != ".nbk")
                        continue;
                    // The first subitem is the full path; SelectedFile returns it as the item's
                    // Text.
                    ListViewItem Item = new ListViewItem(new string[] {
                        F.FullName,
                        lannoLio.Formats.AbsSize(F.Length),
                        F.LastWriteTime.ToString(),
                        F.CreationTime.ToString(),
                        ((F.Attributes & FileAttributes.Archive) != 0) ? "Да" : "Не",
                        F.IsReadOnly ? "Да" : "Не" });
                    lvFiles.Items.Add(Item);
                }
            }
            lvFiles.EndUpdate();

            // The tabs are rebuilt on every refresh, so the selected tab falls back to the first
            // one.
            tcDiskUsage.TabPages.Clear();
            using (RegistryKey Reg = Registry.LocalMachine.OpenSubKey(SchedulesKey, false))
            {
                if (Reg == null)
                    return;
                foreach (string s in Reg.GetSubKeyNames())
                {
                    TabPage Page = new TabPage(s);
                    // The Tag holds the full key path that the edit command opens.
                    Page.Tag = SchedulesKey + @"\" + s;
                    try
                    {
                        Page.Controls.Add(new DiskUsageControl(SchedulesKey + @"\" + s));
                    }
                    catch (Exception ex)
                    {
                        // The schedule's folders appear with the service's first run.
                        Page.Controls.Add(new Label() { Text = ex.Message, AutoSize = true });
                    }
                    tcDiskUsage.TabPages.Add(Page);
                }
            }
        }

        private void ShowServiceStatus()
        {
            try
            {
                // The channel is made on the first call only and is kept for later timer ticks.
                if (StatusChannel == null)
                {
                    StatusChannel = new IpcClientChannel();
                    ChannelServices.RegisterChannel(StatusChannel, false);
                }
                // GetObject only builds a proxy. A missing service shows up as an exception on the
                // first member access below.
                ServiceStatusClass Status = (ServiceStatusClass)Activator.GetObject(typeof(ServiceStatusClass), "ipc://InsanityIPC/InsanityServiceStatusClass");
                string Text = "Услугата работи от " + Status.TimeStarted.ToString() + " : " + Status.CurrentStatusOfService;
                foreach (WorkerStatus W in Status.GetWorkers())
                    Text += " | " + W.Alias + " : " + W.CurrentStatus + ", следващ архив в " + W.NextBackupTime.ToString();
                tsslService.Text = Text;
            }
            catch
            {
                // Any failure, from the channel to a worker's fields, is shown as the service not
                // running.
                tsslService.Text = "Услугата не работи";
            }
        }

        private string SelectedFile()
        {
            if (lvFiles.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Моля изберете файл от списъка!", "Няма избран файл", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            return lvFiles.SelectedItems[0].Text;
        }

        private void ShowAndRefresh(Form Dialog)
        {
            // The dialog is disposed after it closes, and the list is refreshed whatever the
            // result.
            using (Dialog)
                Dialog.ShowDialog(this);
            RefreshAll();
        }

        private void lvFiles_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // A second click on the same column reverses the order.
            if (e.Column == lvSorter.SortColumn && lvSorter.Order == SortOrder.Ascending)
                lvSorter.Order = SortOrder.Descending;
            else
            {
                lvSorter.SortColumn = e.Column;
                lvSorter.Order = SortOrder.Ascending;
            }
            lvFiles.Sort();
        }

        private void tsbGbak_Click(object sender, EventArgs e)
        {
            ShowAndRefresh(new GbakBackUp());
        }

        private void tsbNBackup_Click(object sender, EventArgs e)
        {
            ShowAndRefresh(new NBackup());
        }

        private void tsbRestore_Click(object sender, EventArgs e)
        {
            string File = SelectedFile();
            if (File == null)
                return;
            // Files of an nbackup level lie in a lvl0 .. lvl4 folder; manual nbackups in the
            // nbackup folder itself, where RestoreNBackup asks for their level.
            if (Path.GetFileName(Path.GetDirectoryName(File)).StartsWith("lvl") || File.StartsWith(Path.GetFullPath(NbackupDir)))
                ShowAndRefresh(new RestoreNBackup(File));
            else
                ShowAndRefresh(new Restore(File));
        }

        private void tsbUpload_Click(object sender, EventArgs e)
        {
            string File = SelectedFile();
            if (File != null)
                ShowAndRefresh(new UploadFTP(File, true));
        }

        private void tsbMail_Click(object sender, EventArgs e)
        {
            string File = SelectedFile();
            if (File != null)
                ShowAndRefresh(new SendMail(File, true));
        }

        private void tsbNewSchedule_Click(object sender, EventArgs e)
        {
            string Name = lannoLio.UserInputDialog.Show("Име на новия график");
            if (Name.Length == 0)
                return;
            // A name with a backslash gives a nested key under the schedules key.
            string Key = SchedulesKey + @"\" + Name;
            // Recorded before the editor runs, so cancelling on an existing name keeps that
            // schedule.
            bool Existed;
            using (RegistryKey Old = Registry.LocalMachine.OpenSubKey(Key))
                Existed = Old != null;
            // The editor makes the key when it opens; a new schedule that is not saved goes again.
            using (BackUpConfigForm Editor = new BackUpConfigForm(Key))
                if (Editor.ShowDialog(this) != DialogResult.OK && !Existed)
                    Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            RefreshAll();
        }

        private void tsbEditSchedule_Click(object sender, EventArgs e)
        {
            // SelectedTab is null only when there are no schedule tabs.
            if (tcDiskUsage.SelectedTab == null)
            {
                MessageBox.Show(this, "Няма създаден график!", "Няма график", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            ShowAndRefresh(new BackUpConfigForm((string)tcDiskUsage.SelectedTab.Tag));
        }

        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// Every 5000 ms, on the UI thread, the status is queried again over IPC.
        /// </summary>
        private void tmrStatus_Tick(object sender, EventArgs e)
        {
            ShowServiceStatus();
        }
    }
}
