/*
 * Shows, for one database alias, how full each backup folder is against a size limit stored in the
 * registry. The constructor reads the shared gbak and nbackup root folders from one registry key,
 * then reads the alias and six limits from the key passed in, and calls _Refresh once. _Refresh
 * measures the folders, turns each size into a used/free percentage pair capped at 100, and fills
 * the designer's labels. In both arrays, slot 0 is the gbak folder and slots 1 to 5 are the lvl0
 * to lvl4 subfolders of the nbackup folder.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Insanity
{
    public partial class DiskUsageControl : UserControl
    {
        private string _GbakDir;
        private string _NbackupDir;
        private String _Alias;
        /// <summary>
        /// Size limits in bytes, indexed the same way as UsedSpace; set only in the constructor.
        /// </summary>
        private long[] AvailableSpace=new long[6];
        /// <summary>
        /// Overwritten by each _Refresh call with the current folder sizes.
        /// </summary>
        private long[] UsedSpace=new long[6];



        public String Alias
        {
            get { return _Alias; }
        }

        public DiskUsageControl(String RegKey)
        {
            InitializeComponent();
            
            using (RegistryKey key1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("software\\callaren\\Insanity", false))
            {
                // Both roots fall back to defaults when the values are absent; the alias is
                // appended below, so each alias gets its own subfolder under each root.
                _GbakDir = (String)key1.GetValue("BackupDir", lannoLio.Defaults.GetDefaultGbakDir());
                _NbackupDir = (String)key1.GetValue("N_BackupDir", lannoLio.Defaults.GetDefaultNbackupDir());         
            }
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegKey, false))
                {
                    // A missing Alias value yields "Wrong", which is then used as the folder name
                    // as well.
                    _Alias = (String)key.GetValue("Alias", "Wrong");
                    _GbakDir = _GbakDir + "\\" + _Alias;
                    _GbakDir = System.IO.Path.GetFullPath(_GbakDir);
                    _NbackupDir = _NbackupDir + "\\" + _Alias;
                    _NbackupDir = System.IO.Path.GetFullPath(_NbackupDir);
                    
                    // Going through ToString and long.Parse accepts the value whether it is stored
                    // as a string or as a number; every absent value gets the same default limit.
                    AvailableSpace[0] = long.Parse(key.GetValue("AvailableSpace", 104857600).ToString());
                    AvailableSpace[1] = long.Parse(key.GetValue("N_AvailableSpace0", 104857600).ToString());
                    AvailableSpace[2] = long.Parse(key.GetValue("N_AvailableSpace1", 104857600).ToString());
                    AvailableSpace[3] = long.Parse(key.GetValue("N_AvailableSpace2", 104857600).ToString());
                    AvailableSpace[4] = long.Parse(key.GetValue("N_AvailableSpace3", 104857600).ToString());
                    AvailableSpace[5] =  long.Parse(key.GetValue("N_AvailableSpace4", 104857600).ToString());

                }

                // Must come after the registry reads, because it needs both folder paths and all
                // six limits.
                _Refresh();
        }

    

        private void _Refresh()
        {

            UsedSpace[0] = lannoLio.FileTools.GetDirSize(_GbakDir);
            UsedSpace[1] = lannoLio.FileTools.GetDirSize(_NbackupDir + "\\lvl0\\");
            UsedSpace[2] = lannoLio.FileTools.GetDirSize(_NbackupDir + "\\lvl1\\");
            UsedSpace[3] = lannoLio.FileTools.GetDirSize(_NbackupDir + "\\lvl2\\");
            UsedSpace[4] = lannoLio.FileTools.GetDirSize(_NbackupDir + "\\lvl3\\");
            UsedSpace[5] = lannoLio.FileTools.GetDirSize(_NbackupDir + "\\lvl4\\");

            int[] Percent = new int[6];
            int PercentAll = 0;
            Int64 SumAvailableSpace = 0;
            Int64 SumUsedSpace = 0;

            for (int i = 0; i < 6; i++)
            {
                // Example: 50 MB used of a 200 MB limit gives 25, so the free label shows 75;
                // Convert.ToInt32 rounds halves to even, so 12.5 becomes 12.
                Percent[i] = System.Convert.ToInt32(((double)UsedSpace[i] / (double)AvailableSpace[i]) * 100.00);
                // The cap keeps the free figure from going negative: 300 MB used of 200 MB gives
                // 150, which becomes 100 with 0 free.
                if (Percent[i] > 100) { Percent[i] = 100; }
            }


            // Starts at 1, so the total row covers only lvl0 to lvl4 and leaves out the gbak
            // folder.
            for (int i = 1; i < 6; i++)
            {
                SumAvailableSpace = SumAvailableSpace + AvailableSpace[i];
                SumUsedSpace = SumUsedSpace + UsedSpace[i];
            }

            PercentAll = System.Convert.ToInt32(((double)SumUsedSpace / (double)SumAvailableSpace) * 100.00);
            if (PercentAll > 100) { PercentAll = 100; }
            
            lblAvailableGbak.Text = lannoLio.Formats.AbsSize(AvailableSpace[0]);
            lblAvailableLVL0.Text = lannoLio.Formats.AbsSize(AvailableSpace[1]);
            lblAvailableLVL1.Text = lannoLio.Formats.AbsSize(AvailableSpace[2]);
            lblAvailableLVL2.Text = lannoLio.Formats.AbsSize(AvailableSpace[3]);
            lblAvailableLVL3.Text = lannoLio.Formats.AbsSize(AvailableSpace[4]);
            lblAvailableLVL4.Text = lannoLio.Formats.AbsSize(AvailableSpace[5]);
            lblAvailableLVLALL.Text = lannoLio.Formats.AbsSize(SumAvailableSpace);

            lblUsedGbak.Text =  Percent[0].ToString() + " %";
            lblFreeGbak.Text = (100 - Percent[0]).ToString() + " %";
            lblUsedLVL0.Text = Percent[1].ToString() + " %";
            lblFreeLVL0.Text = (100 - Percent[1]).ToString() + " %";
            lblUsedLVL1.Text = Percent[2].ToString() + " %";
            lblFreeLVL1.Text = (100 - Percent[2]).ToString() + " %";
            lblUsedLVL2.Text = Percent[3].ToString() + " %";
            lblFreeLVL2.Text = (100 - Percent[3]).ToString() + " %";
            lblUsedLVL3.Text = Percent[4].ToString() + " %";
            lblFreeLVL3.Text = (100 - Percent[4]).ToString() + " %";
            lblUsedLVL4.Text = Percent[5].ToString() + " %";
            lblFreeLVL4.Text = (100 - Percent[5]).ToString() + " %";
            lblUsedLVLALL.Text = PercentAll.ToString() + " %";
            lblFreeLVLALL.Text = (100 - PercentAll).ToString() + " %";

            // A folder is searched only when it holds data; otherwise its label keeps whatever
            // text it already had.
            if (UsedSpace[1] > 0 ) { lblOldestFileLVL0.Text = lannoLio.FileTools.GetOldestFile(_NbackupDir + "\\lvl0\\").FullName; }
            if (UsedSpace[2] > 0) { lblOldestFileLVL1.Text = lannoLio.FileTools.GetOldestFile(_NbackupDir + "\\lvl1\\").FullName; }
            if (UsedSpace[3] > 0) { lblOldestFileLVL2.Text = lannoLio.FileTools.GetOldestFile(_NbackupDir + "\\lvl2\\").FullName; }
            if (UsedSpace[4] > 0) { lblOldestFileLVL3.Text = lannoLio.FileTools.GetOldestFile(_NbackupDir + "\\lvl3\\").FullName; }
            if (UsedSpace[5] > 0) { lblOldestFileLVL4.Text = lannoLio.FileTools.GetOldestFile(_NbackupDir + "\\lvl4\\").FullName; }
            // The total row searches the whole nbackup folder for the alias rather than a single
            // level.
            if (SumUsedSpace  > 0) { lblOldestFileLVLALL.Text = lannoLio.FileTools.GetOldestFile(_NbackupDir).FullName; }
            if (UsedSpace[0] > 0 ) { lblOldestFileGbak.Text = lannoLio.FileTools.GetOldestFile(_GbakDir).FullName; }
        }
    }
}
