using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Xml;
using Gardenor.Welnovo.InkPage.ServiceReference1;
using WhiteBoardService;
using Xunit;

namespace Gardenor.Tests.InkPage
{
    /// <summary>
    /// Sharing by QR code uploads the saved page as SaveControlToQRCode does, through
    /// WhiteBoardServiceSoapClient.UploadImage, here to the image-upload stand-in on 127.0.0.1.
    /// </summary>
    public class QRCodeUploadTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "inkpage-upload-" + Guid.NewGuid().ToString("N"));

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The client as the program's config file sets it up for the client's contract, with the
        /// endpoint address (the setting) pointed at the given port on this machine. On Windows
        /// new WhiteBoardServiceSoapClient() reads that endpoint itself; Mono's lookup of it loads
        /// every type of the program, WPF included, so here it is read from the file.
        /// </summary>
        private static WhiteBoardServiceSoapClient ClientFromConfig(int port)
        {
            string contract = typeof(WhiteBoardServiceSoap).GetCustomAttribute<ServiceContractAttribute>().ConfigurationName;
            var config = new XmlDocument();
            config.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gardenor.Welnovo.InkPage.exe.config"));
            var endpoint = (XmlElement)config.SelectSingleNode("/configuration/system.serviceModel/client/endpoint[@contract='" + contract + "']");
            Assert.Equal("basicHttpBinding", endpoint.GetAttribute("binding"));
            var address = new UriBuilder(endpoint.GetAttribute("address")) { Host = "127.0.0.1", Port = port }.Uri;
            return new WhiteBoardServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(address));
        }

        [Fact]
        public void UploadedPageIsStoredAndNamed()
        {
            int port = FreePort();
            var picture = new byte[200000];
            new Random(6).NextBytes(picture);
            using (ImageStore.Open(port, folder))
            {
                string name = ClientFromConfig(port).UploadImage(picture);

                Assert.False(string.IsNullOrEmpty(name));
                Assert.Equal(picture, File.ReadAllBytes(Path.Combine(folder, name)));
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
