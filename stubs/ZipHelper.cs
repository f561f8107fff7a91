// Stand-in for KellermanSoftware.SharpZipWrapper, which no registry serves. Only the two calls
// that the forms and InsanityWorker make are here, handed on to SharpZipLib's FastZip.
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace KellermanSoftware.SharpZipWrapper
{
    public class ZipHelper
    {
        // fileMask is a file name that may hold the wildcards * and ?; FastZip matches its
        // filter against the full path.
        public void AddFilesToZip(string zipFile, string folder, string fileMask, bool recurse, string password, int level)
        {
            FastZip Zip = new FastZip();
            Zip.CompressionLevel = (ICSharpCode.SharpZipLib.Zip.Compression.Deflater.CompressionLevel)level;
            if (!string.IsNullOrEmpty(password))
                Zip.Password = password;
            string Filter = @"[\\/]" + Regex.Escape(fileMask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            Zip.CreateZip(zipFile, folder, recurse, Filter);
        }

        public void ExtractFilesFromZip(string zipFile, string folder, string password)
        {
            FastZip Zip = new FastZip();
            if (!string.IsNullOrEmpty(password))
                Zip.Password = password;
            Zip.ExtractZip(zipFile, folder, null);
        }
    }
}
