using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Reflection;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using WelnovoPenAutoUpdate;
using Xunit;

namespace Gardenor.Tests
{
    /// <summary>
    /// The update server: the version file, served from 127.0.0.1.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        public readonly string Url;

        /// <summary>
        /// The served version; null: the server has no version file.
        /// </summary>
        public string Version;

        private readonly HttpListener listener = new HttpListener();

        public UpdateServer()
        {
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port + "/";
            freePort.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                byte[] body = path == "/UpdateInformation.xml" && Version != null ? Encoding.UTF8.GetBytes("<root><version>" + Version
                        + "</version><updateDate>2024-05-01</updateDate><updateContent>New pen keys</updateContent>"
                        + "<file><name>WelnovoPenSetup.zip</name><path>/</path></file></root>") : null;
                if (body == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// The updater in an application domain of its own: Mono's ConfigurationManager reads a domain's
    /// config file once, so each test's domain gets one with ServerUrl pointed at the server.
    /// </summary>
    public sealed class Updater : MarshalByRefObject
    {
        /// <summary>
        /// FilePath takes %AppData% and the desktop at its first use, here; returns the setup file's path.
        /// </summary>
        public string TakeFolders()
        {
            return FilePath.SetupPackageFilePath;
        }

        public int CompareVersion(string version)
        {
            return Task.Run(() => new UpdateFactory().CompareVersion(version)).Result;
        }

        /// <summary>
        /// The version as a new UpdateFactory reads it from the version file, as DownFileState's does.
        /// </summary>
        public string ReadVersion()
        {
            return new UpdateFactory().CurrentVerison;
        }
    }

    /// <summary>
    /// The version check of the updater against the update server, with
    /// %AppData% and the desktop (Mono's XDG folders) in a temporary folder.
    /// </summary>
    public class UpdateFactoryTests : IClassFixture<UpdateServer>, IDisposable
    {
        private readonly UpdateServer server;

        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        private readonly AppDomain domain;

        private readonly Updater updater;

        public UpdateFactoryTests(UpdateServer server)
        {
            this.server = server;
            string config = Path.Combine(root, "WelnovoPenAutoUpdate.exe.config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"ServerUrl\" value=\"" + server.Url
                + "\" /><add key=\"UpdateFile\" value=\"UpdateInformation.xml\" /></appSettings></configuration>");
            domain = AppDomain.CreateDomain("Updater", null, new AppDomainSetup() { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            updater = (Updater)domain.CreateInstanceAndUnwrap(typeof(Updater).Assembly.FullName, typeof(Updater).FullName);
            string appData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string desktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "AppData"));
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Directory.CreateDirectory(Path.Combine(root, "Desktop")).FullName);
            updater.TakeFolders();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
        }

        public void Dispose()
        {
            AppDomain.Unload(domain);
            Directory.Delete(root, true);
        }

        [Fact]
        public void CompareVersionFindsOnlyANewerVersion()
        {
            server.Version = "2.2.0.0";
            Assert.Equal(0, updater.CompareVersion("2.1.0.0"));
            // DownFileState's UpdateFactory reads the version file that the check downloaded.
            Assert.Equal("2.2.0.0", updater.ReadVersion());
            server.Version = "2.1.0.0";
            Assert.Equal(1, updater.CompareVersion("2.1.0.0"));
            server.Version = null;
            Assert.Equal(-1, updater.CompareVersion("2.1.0.0"));
        }

        /// <summary>
        /// The unzip step of the setup download (DownZipFile itself names WPF's MessageBox, so it does
        /// not load under Mono): each entry of the zip keeps its own name beside the setup.
        /// </summary>
        [Fact]
        public void DownloadedZipKeepsEachEntry()
        {
            MemoryStream zip = new MemoryStream();
            using (ZipOutputStream zos = new ZipOutputStream(zip) { IsStreamOwner = false })
            {
                foreach (string name in new[] { "WelnovoPenSetup.exe", "ReadMe.txt" })
                {
                    zos.PutNextEntry(new ZipEntry(name));
                    byte[] data = Encoding.UTF8.GetBytes("content of " + name);
                    zos.Write(data, 0, data.Length);
                }
            }
            zip.Position = 0;
            typeof(UpdateFactory).Assembly.GetType("WelnovoPenAutoUpdate.FileFactory").GetMethod("DecompressionZipFile", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { zip, Path.Combine(root, "WelnovoPenSetup.exe") });
            Assert.Equal("content of WelnovoPenSetup.exe", File.ReadAllText(Path.Combine(root, "WelnovoPenSetup.exe")));
            Assert.Equal("content of ReadMe.txt", File.ReadAllText(Path.Combine(root, "ReadMe.txt")));
        }
    }
}
