/*
 * Runs an update check when the window loads and, if the user accepts, starts the update request
 * on a separate task while a 200 ms timer polls the shared Context and shows its state.
 * Window_Loaded starts the timer before the version check, so ticks already show the comparing
 * text while it runs. Each tick builds the label text under a lock on a pool thread and hands it
 * to the UI thread through Dispatcher.Invoke. The isStartSetup flag tells OnClosing whether a
 * close is expected; otherwise it pauses the timer and asks the user to confirm.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 开始更新
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The status prefix is looked up once here and reused by every tick.
            status = FindResourceValue("Stauts");
            timer = new Timer(Timer_Tick, null, 0, Interval);
            if (await CheckIsNewestVersion())
            {
                new Task(context.Request).Start();
            }
            else if (IsVisible)
            {
                // Set before Close so OnClosing skips the cancel confirmation.
                isStartSetup = true;
                Close();
            }
        }

        /// <summary>
        /// 定时检测函数
        /// </summary>
        private void Timer_Tick(object state)
        {
            // 界面线程忙时触发会重叠，共用的 stringBuilder 须一次只由一个触发使用
            lock (stringBuilder)
            {
                stringBuilder.Clear();
                stringBuilder.Append(status);
                // The timer callback runs on a pool thread, so closing and every change to
                // controls go through the Dispatcher.
                switch (context.UpdateState)
                {
                    case UpdateStatus.NoStart:
                        stringBuilder.Append(FindResourceValue("Compare"));
                        break;
                    case UpdateStatus.DownFile:
                        stringBuilder.Append(FindResourceValue("Download"));
                        break;
                    case UpdateStatus.Unintalling:
                        stringBuilder.Append(FindResourceValue("Delete"));
                        break;
                    case UpdateStatus.Uninstalled:
                        stringBuilder.Append(FindResourceValue("DeleteComplete"));
                        break;
                    case UpdateStatus.Installing:
                        stringBuilder.Append(FindResourceValue("Installing"));
                        isStartSetup = true;
                        Dispatcher.Invoke(Close);
                        break;
                    case UpdateStatus.Cancel:
                        isStartSetup = true;
                        // Disposing the timer stops further ticks from appending text or calling
                        // Close again.
                        timer.Dispose();
                        Dispatcher.Invoke(Close);
                        break;
                    case UpdateStatus.Disconnected:
                        stringBuilder.Append(FindResourceValue("InternetDisconnected"));
                        isStartSetup = true;
                        break;
                }
                // Invoke is synchronous, so the builder is read before the lock is released and
                // the next tick clears it.
                Dispatcher.Invoke(() =>
                {
                    StatusLabel.Content = stringBuilder.ToString();
                    if (context.UpdateState != UpdateStatus.Disconnected)
                    {
                        // The bar cycles instead of showing real progress: 10, 15, … 60, 65, then
                        // back to 10 on the next tick because 65 > 60.
                        if (UpdateProcessBar.Value <= 60)
                        {
                            UpdateProcessBar.Value += 5;
                        }
                        else
                        {
                            UpdateProcessBar.Value = 10;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 启动安装
        /// </summary>
        private void LunchSetupPackage()
        {

        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!isStartSetup)
            {
                if(timer != null)
                {
                    // Suspends ticks while the question is shown, so a tick cannot update the
                    // label or close the window meanwhile.
                    timer.Change(Timeout.Infinite, Interval);
                }
                MessageBoxResult result = MessageBox.Show(FindResourceValue("Cancel"), FindResourceValue("Notice"), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if(result == MessageBoxResult.No)
                {
                    // A due time of 0 resumes polling at once when the user chooses to stay.
                    timer.Change(0, Interval);
                    e.Cancel = true;
                }
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// 查找资源文件内容
        /// </summary>
        /// <param name="key">键</param>
        private string FindResourceValue(string key)
        {
            // WPF's FindResource throws when the key is not found among the resources.
            return FindResource(key).ToString();
        }

        private async Task<bool> CheckIsNewestVersion()
        {
            // Any result other than 0 skips the prompt and returns false.
            int result = await new UpdateFactory().CompareVersion("2.1.0.0");
            if (result != 0)
            {
                return false;
            }
            MessageBoxResult messageBoxResult = MessageBox.Show("检测到有新版本，是否开始更新？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
            if (messageBoxResult == MessageBoxResult.Yes)
            {
                return true;
            }
            Close();
            return false;
        }

        /// <summary>
        /// 状态上下文
        /// </summary>
        private Context context = new Context();

        /// <summary>
        /// 检测时间间隔
        /// </summary>
        private static readonly int Interval = 200;

        /// <summary>
        /// Null until Window_Loaded creates it, which is why OnClosing checks it.
        /// </summary>
        private Timer timer; //定时器

        private string status; // 状态信息

        private StringBuilder stringBuilder = new StringBuilder(); // 状态信息构建器

        /// <summary>
        /// True when a close is intended; OnClosing then skips the confirmation.
        /// </summary>
        private bool isStartSetup = false; // 是否启动了安装包。 
    }
}
