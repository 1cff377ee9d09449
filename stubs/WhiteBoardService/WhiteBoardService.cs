// Stand-in for the image-upload SOAP service that the ink page reaches through
// ServiceReference1.WhiteBoardServiceSoapClient: UploadImage stores the uploaded picture in a
// folder and answers with the stored file's name. It listens on 127.0.0.1 only.
using System;
using System.IO;
using System.ServiceModel;

namespace WhiteBoardService
{
    /// <summary>
    /// The operation the ink page calls, with the SOAP namespace and action of its client.
    /// </summary>
    [ServiceContract(Namespace = "http://www.whiteboard.example/")]
    public interface IWhiteBoardService
    {
        [OperationContract(Action = "http://www.whiteboard.example/UploadImage", ReplyAction = "*")]
        string UploadImage(byte[] imageDatas);
    }

    /// <summary>
    /// Keeps each uploaded picture as a new PNG file in one folder.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ImageStore : IWhiteBoardService
    {
        private readonly string folder;

        public ImageStore(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public string UploadImage(byte[] imageDatas)
        {
            string name = Guid.NewGuid().ToString("N") + ".png";
            File.WriteAllBytes(Path.Combine(folder, name), imageDatas);
            return name;
        }

        /// <summary>
        /// Serves the store at http://127.0.0.1:{port}/WhiteBoardService.asmx; a whole page is
        /// uploaded in one message, so the message size is not limited.
        /// </summary>
        public static ServiceHost Open(int port, string folder)
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            var host = new ServiceHost(new ImageStore(folder));
            host.AddServiceEndpoint(typeof(IWhiteBoardService), binding, string.Format("http://127.0.0.1:{0}/WhiteBoardService.asmx", port));
            host.Open();
            return host;
        }
    }

    internal static class Program
    {
        /// <summary>
        /// WhiteBoardService.exe [port] [folder]; by default port 8099 and the folder "images".
        /// </summary>
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8099;
            string folder = args.Length > 1 ? args[1] : "images";
            using (ServiceHost host = ImageStore.Open(port, folder))
            {
                Console.WriteLine("Image-upload stand-in on {0}, storing in {1}; Enter stops it.", host.Description.Endpoints[0].Address, Path.GetFullPath(folder));
                Console.ReadLine();
            }
        }
    }
}
