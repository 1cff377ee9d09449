/*
 * Removes an installed MSI product by running msiexec /x with its product code, elevated and
 * without UI, and waits for it to finish. The exit codes listed below count as success, including
 * the product not being installed.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 卸载SkizzePen
    /// </summary>
    class UninstallWelnovoPen
    {
        /// <summary>
        /// WelnovoPen ProductCode
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public UninstallWelnovoPen()
        {
            // Fixed product code used when no code is given.
            ProductCode = @"2CD14A09-E507-406C-B54C-E6FADFFDAC85";
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="productCode">产品代码</param>
        public UninstallWelnovoPen(string productCode)
        {
            ProductCode = productCode;
        }

        /// <summary>
        /// 开始自动卸载
        /// </summary>
        public bool Uninstall()
        {
            return Uninstall(ProductCode);
        }

        /// <summary>
        /// 开始自动卸载
        /// </summary>
        /// <param name="productCode">卸载代码</param>
        public bool Uninstall(string productCode)
        {
            Guid productGuid;
            // Rejects codes that are not GUIDs before any process starts; braced and unbraced
            // forms both parse and are normalized below.
            if (!Guid.TryParse(productCode, out productGuid))
            {
                return false;
            }
            try
            {
                // Verb runas needs UseShellExecute to raise the elevation prompt. The code is
                // passed as uppercase hyphenated text inside braces, and /quiet suppresses the
                // installer UI.
                ProcessStartInfo process = new ProcessStartInfo()
                {
                    UseShellExecute = true,
                    WorkingDirectory = @"C:\Windows\System32\",
                    FileName = @"msiexec.exe",
                    Arguments = @"/x {" + productGuid.ToString("D").ToUpperInvariant() + @"} /quiet",
                    Verb = @"runas"
                };

                Process uninstaller = Process.Start(process);
                // Blocks the calling thread until msiexec exits, so the state chain waits here.
                uninstaller.WaitForExit();
                // msiexec: 0 成功，1641/3010 成功并需重启，1605 旧版本本未安装
                return uninstaller.ExitCode == 0 || uninstaller.ExitCode == 1641 || uninstaller.ExitCode == 3010 || uninstaller.ExitCode == 1605;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Process.Start throws Win32Exception when the elevation prompt is declined; the
                // user sees a cancel notice, and the caller gets false.
                MessageBox.Show(@"安装已取消!", @"提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
        }
    }
}
