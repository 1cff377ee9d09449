using System.Windows;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// QRcodeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class QRcodeWindow : Window
    {
        private QRCodeViewModel ViewModel { get; set; }
        public QRcodeWindow()
        {
            InitializeComponent();
           
            // This is null if the XAML DataContext is not a QRCodeViewModel, and ViewModel is used
            // on every upload completion.
            ViewModel = DataContext as QRCodeViewModel;
            noticeLabel.Content = this.FindResource("QRCodeNotice").ToString();
            // Subscribes through a static event; OnClosed removes the handler, so a closed window
            // is not kept referenced.
            SaveControlToQRCode.ImageUploadComplete += SaveControlToQRCode_ImageUploadComplete;


        }

        /// <summary>
        /// Swaps the waiting notice for the QR code, which encodes the URL of the uploaded image.
        /// </summary>
        void SaveControlToQRCode_ImageUploadComplete(object sender, UploadImageEventArgs e)
        {
            noticeLabel.Visibility = System.Windows.Visibility.Collapsed;
            qRCodeGrid.Visibility = System.Windows.Visibility.Visible;
            var url = string.Format("http://images.example:8099/{0}", e.ImageFilePath);
            // 150 by 150 matches the size of the Image element in the XAML.
            var qrcodeImage = ViewModel.CreateQRCode(url, 150, 150);
            qRcodeImage.Source = qrcodeImage;
        }

        /// <summary>
        /// A closed window is not shown again, so its handler leaves the static event here.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            SaveControlToQRCode.ImageUploadComplete -= SaveControlToQRCode_ImageUploadComplete;
            base.OnClosed(e);
        }
        

        /// <summary>
        /// Any stylus, touch or mouse press anywhere on the window dismisses it.
        /// </summary>
        private void Window_StylusDown(object sender, StylusDownEventArgs e)
        {
            this.Close();
        }

        private void Window_TouchDown(object sender, TouchEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
