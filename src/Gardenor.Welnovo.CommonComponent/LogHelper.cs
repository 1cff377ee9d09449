/*
 * Appends timestamped lines to per-day UTF-8 log files in a Logs folder on the current user's
 * desktop. The file is opened and closed on every call.
 */
using System;
using System.IO;
using System.Text;

namespace Gardenor.Welnovo.CommonComponent
{
    public class LogHelper
    {
        /// <summary>  
        /// 默认的Log目录路径  
        /// </summary> 
        private static string LogDirectoryDefaultPath
        {
            get {

                // The path is rebuilt on every access, so the folder is recreated if it is deleted
                // between calls.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\Logs\";
                 if(!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public static void WriteLog(string flieName, string content)
        {
            // Gives one file per name per day, named "name-yyyy-MM-dd.log"; entries carry
            // milliseconds, unlike the overload below.
            string path =  Path.Combine(LogDirectoryDefaultPath, flieName +"-"+ DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            
            string text = string.Format("时间:{0};{1}",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"), content);
            // Passing true appends and creates the file if it is missing; the UTF-8 byte order
            // mark is written only when the file starts out empty.
            using (StreamWriter writer = new StreamWriter(path, true, Encoding.UTF8))
            {
                writer.WriteLine(text);
            }
        }

        public static void WriteLog( string content)
        {
            // All unnamed calls share one file per day, "yyyy-MM-dd.log", with timestamps to the
            // second.
            string path = Path.Combine(LogDirectoryDefaultPath, DateTime.Now.ToString("yyyy-MM-dd") + ".log");

            string text = string.Format("时间:{0};{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), content);
            using (StreamWriter writer = new StreamWriter(path, true, Encoding.UTF8))
            {
                writer.WriteLine(text);
            }
        }

    }
}
