using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The Palette stand-in on a free port of 127.0.0.1, on a temp copy of its sample data file.
    /// </summary>
    public sealed class PaletteStandIn : IDisposable
    {
        public readonly string File = Path.GetTempFileName();
        public readonly string Url;
        readonly Process _process;

        public PaletteStandIn()
        {
            System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "palette-sample.xml"), File, true);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _process = Process.Start(new ProcessStartInfo("mono",
                $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PaletteService.exe")}\" {port} \"{File}\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.Contains("lyssnar", _process.StandardOutput.ReadLine());
            Url = $"http://127.0.0.1:{port}/";
        }

        /// <summary>
        /// All that Palette has received, by kind and key.
        /// </summary>
        public XElement Received
        {
            get { return XDocument.Load(File).Root.Element("Received") ?? new XElement("Received"); }
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            System.IO.File.Delete(File);
        }
    }
}
