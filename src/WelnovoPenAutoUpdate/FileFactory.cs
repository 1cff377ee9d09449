/*
 * File helpers for the updater: downloading a file or a zip over the shared HttpClient, backing up
 * the updater's own files to a temporary folder and removing them, plus delete and size helpers.
 * Both downloads map HTTP failures to DownloadFileFailed and timeouts to UserCancel. Other
 * exceptions, such as file errors, reach the caller.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

using ICSharpCode.SharpZipLib.Zip;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 文件工厂
    /// </summary>
    class FileFactory
    {
        /// <summary>
        /// 下载数据流，然后生成本地文件、
        /// </summary>
        /// <param name="uri">下载链接</param>
        /// <param name="targetPath">目标目录</param>
        public static async Task<UpdateResult> DownFile(string uri, string targetPath)
        {
            UpdateResult updateResult = UpdateResult.None;
            try
            {
                HttpClient httpClient = HttpClientInstance.GetInstance();
                // The whole body is read into memory before the file is created, so a failed
                // request leaves any existing target file untouched.
                HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
                // Non-success status codes throw HttpRequestException here and end up as
                // DownloadFileFailed.
                httpResponseMessage.EnsureSuccessStatusCode();
                var datas = await httpResponseMessage.Content.ReadAsByteArrayAsync();
                using (FileStream fs = File.Create(targetPath))
                {
                    await fs.WriteAsync(datas, 0, datas.Length);
                }
                updateResult = UpdateResult.Success;
            }
            catch (HttpRequestException ex)
            {
                updateResult = UpdateResult.DownloadFileFailed;
            }
            catch (TaskCanceledException ex)
            {
                // No cancellation token is passed, so this comes from the 20-minute HttpClient
                // timeout and is reported as UserCancel.
                updateResult = UpdateResult.UserCancel;
            }
            return updateResult;
        }

        /// <summary>
        /// 下载压缩文件
        /// </summary>
        /// <param name="uri">下载链接</param>
        /// <param name="targetPath">目标目录</param>
        public static async Task<UpdateResult> DownZipFile(string uri, string targetPath)
        {
            UpdateResult updateResult = UpdateResult.None;
            try
            {
                HttpClient httpClient = HttpClientInstance.GetInstance();
                HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
                httpResponseMessage.EnsureSuccessStatusCode();

                // The zip is decompressed straight from the response stream; a null stream leaves
                // the result at None.
                var stream = await httpResponseMessage.Content.ReadAsStreamAsync();
                if (stream != null)
                {
                    DecompressionZipFile(stream, targetPath);
                    updateResult = UpdateResult.Success;
                }
            }
            catch (HttpRequestException ex)
            {
                updateResult = UpdateResult.DownloadFileFailed;
                // Unlike DownFile, this variant also shows the network error to the user before
                // returning.
                MessageBox.Show(ConfigFactory.NetError, "Notice", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (TaskCanceledException ex)
            {
                updateResult = UpdateResult.UserCancel;
            }
            return updateResult;
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static bool UploadFile(string fileName)
        {
            return false;
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        public static void CompressionFile()
        {

        }

        /// <summary>
        /// 复制文件
        /// </summary>
        public static bool CopyFile()
        {
            // Returns true only when the install folder and every FileLists entry exist; copying
            // stops at the first missing file, and the copies already made stay in the temporary
            // folder.
            bool result = false;
            if (!Directory.Exists(FilePath.SoftwareSetupPath))
            {
                return result;
            }
            foreach (var fileName in FilePath.FileLists)
            {
                string path = Path.Combine(FilePath.SoftwareSetupPath, fileName);
                if (!File.Exists(path))
                {
                    return result;
                }
                string backupsFilePath = Path.Combine(FilePath.TemporaryPath, fileName);
                File.Copy(path, backupsFilePath, true);
            }
            result = true;
            return result;
        }

        /// <summary>
        /// 复制SkizzePen图标文件
        /// </summary>
        public static void CopyIconFile()
        {

        }

        /// <summary>
        /// 删除备份文件
        /// </summary>
        public static void DeleteBackupsFile()
        {
            // Reading TemporaryPath creates the folder if missing, so it exists from here on.
            string tempPath = FilePath.TemporaryPath;
            foreach(var fileName in FilePath.FileLists)
            {
                Delete(Path.Combine(tempPath, fileName));
            }
            if(Directory.Exists(tempPath))
            {
                // A non-recursive delete throws IOException if anything other than the FileLists
                // entries is left in the folder.
                Directory.Delete(tempPath);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="file">带路径文件名</param>
        public static bool Delete(string file)
        {
            // Returns false for a missing file instead of throwing.
            if (!File.Exists(file))
            {
                return false;
            }
            File.Delete(file);
            return true;
        }

        /// <summary>
        /// 获取文件长度
        /// </summary>
        /// <param name="file">带路径文件名</param>
        public static long GetFileLength(string file)
        {
            if (!File.Exists(file))
            {
                // -1 marks a missing file, distinct from a real length of 0.
                return -1;
            }
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
            return fileInfo.Length;
        }

        private static readonly FastZip fastZip = new FastZip();

        /// <summary>
        /// 解压缩文件
        /// </summary>
        /// <param name="stream">压缩数据流</param>
        /// <param name="targetPath">目标文件，各文件按其名解压到它所在的目录</param>
        private static void DecompressionZipFile(Stream stream, string targetPath)
        {
            // Archive folders are flattened, and each file entry is written under its bare name
            // into targetPath's directory. Example: with targetPath Desktop\WelnovoPenSetup.exe,
            // entry pkg/WelnovoPenSetup.exe becomes Desktop\WelnovoPenSetup.exe, and any other
            // entry lands on the desktop beside it.
            if (stream == null)
            {
                return;
            }
            using (ZipInputStream zis = new ZipInputStream(stream))
            {
                // GetNextEntry returns null after the last entry; directory entries are skipped
                // because no folders are recreated.
                for (ZipEntry item = zis.GetNextEntry(); item != null; item = zis.GetNextEntry())
                {
                    if (item.IsDirectory)
                    {
                        continue;
                    }
                    string fileName = Path.GetFileName(item.Name);
                    byte[] datas = new byte[2048];
                    // Entries with the same bare name overwrite each other, since File.Create
                    // truncates an existing file.
                    using (FileStream fs = File.Create(Path.Combine(Path.GetDirectoryName(targetPath), fileName)))
                    {
                        int count;
                        // Read returns 0 at the end of the current entry, which ends this copy and
                        // moves on to the next entry.
                        while ((count = zis.Read(datas, 0, datas.Length)) > 0)
                        {
                            fs.Write(datas, 0, count);
                        }
                    }
                }
            }
        }
    }
}
