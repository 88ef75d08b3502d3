using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Alnefen.Networking.Crypt;
using Inwentaryzator.Common;
using Inwentaryzator.Logic;
using Inwentaryzator.Logic.CentralDataBase;
using Inwentaryzator.Logic.CentralDataBase.Services;
using Inwentaryzator.Logic.LicenseService;
using Inwentaryzator.Models.CentralDataBase;
using Inwentaryzator.OnlineLicencing;
using Xunit;

namespace Inwentaryzator.Tests
{
    /// <summary>
    /// The central server's stand-in (stubs/central-server) at the port of the setting
    /// UrlCenralDatabase (tests/app.config).
    /// </summary>
    public sealed class CentralServer : IDisposable
    {
        private readonly Process _process;

        public CentralServer()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder to the one holding the server script, which
            // becomes the server's working directory.
            while (!File.Exists(Path.Combine(dir, "stubs/central-server/server.py")))
                dir = Path.GetDirectoryName(dir);
            // The port comes from the same setting the clients use, so both sides agree.
            var port = new Uri(Helpers.UrlCenralDatabase).Port;
            // .ci/run starts it; a run without it starts its own.
            if (Answers(port))
                return;
            _process = Process.Start(new ProcessStartInfo("python3", "stubs/central-server/server.py " + port) { WorkingDirectory = dir, UseShellExecute = false });
            // Waits at most 100 × 100 ms = 10 s for the port to accept connections, then returns
            // either way.
            for (var i = 0; i < 100 && !Answers(port); i++)
                Thread.Sleep(100);
        }

        private static bool Answers(int port)
        {
            try
            {
                // Any accepted TCP connection counts as the server being up. The connection is
                // closed at once.
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // Only a process this fixture started is killed. A server that was already running is
            // left alone.
            if (_process != null && !_process.HasExited)
                _process.Kill();
        }
    }

    /// <summary>
    /// xUnit builds one CentralServer for all tests in this collection and runs those tests one at
    /// a time.
    /// </summary>
    [CollectionDefinition("Central server")]
    public class CentralServerCollection : ICollectionFixture<CentralServer>
    {
    }

    [Collection("Central server")]
    public class CentralServerTests
    {
        /// <summary>
        /// Nothing is expected to listen on port 1, so calls to this address fail to connect.
        /// </summary>
        private const string Stopped = "http://localhost:1/api";
        private static LicenseManager Licence => LicenseManager.Instance;

        public CentralServerTests()
        {
            // Read only for its side effect of setting up the database before the licence storage
            // uses it.
            _ = Database.Manager;
        }

        [Fact]
        public void LicenceIsRefusedAndTheTrialGoesOn()
        {
            Licence.Init(Helpers.UrlCenralDatabase, "Inwentaryzator", "1.0.0.0", new LicenseKeyDbStorage());
            Assert.Equal(LicenseStatus.NotRequested, Licence.CheckLicense());
            Assert.False(Licence.SendLicenseRequest("Firma", "1234567890", "a@b.pl", "Adres 1", "CD", "Jan", "Kowalski", "1.0.0.0"));
            Assert.False(Licence.UpdateLicenseRequest("Firma", "1234567890", "a@b.pl", "Adres 1", "CD", "Jan", "Kowalski", "1.0.0.0", Licence.GetRealMachineId()));
            var file = Path.GetTempFileName();
            Assert.True(Licence.SaveLicenseRequest(file, "Firma", "1234567890", "a@b.pl", "Adres 1", "CD", "Jan", "Kowalski", "1.0.0.0"));
            // The saved request is encrypted with CryptoRijndael's default key and contains the
            // machine id.
            Assert.Contains(Licence.GetRealMachineId(), new CryptoRijndael().Decrypt(File.ReadAllText(file)));
            File.Delete(file);
            Assert.True(DemoLimitManager.Instance.checkFreeEnableAndUpdate());

            // With the server stopped and no licence stored the check is offline.
            Licence.Init(Stopped, "Inwentaryzator", "1.0.0.0", new LicenseKeyDbStorage());
            Assert.Equal(LicenseStatus.Offline, Licence.CheckLicense());
            Assert.False(Licence.SendLicenseRequest("Firma", "1234567890", "a@b.pl", "Adres 1", "CD", "Jan", "Kowalski", "1.0.0.0"));
            Assert.True(DemoLimitManager.Instance.IsDemoVersionAndFreeActionsActive);
        }

        [Fact]
        public void UpdateIsOfferedOnlyForAnOlderVersion()
        {
            var os = Licence.GetOsVerInformation();
            var id = Licence.GetRealMachineId();
            var older = new GetReleaseAppVerInfoService(Helpers.UrlCenralDatabase, "1.14.0614.1200", "Inwentaryzator", os, id);
            Assert.True(older.CheckForUpdate());
            Assert.Equal("1.14.0701.900", older.UpdateInfo.AppVer);
            // The same version gets no update, and an unreachable server gives false.
            Assert.False(new GetReleaseAppVerInfoService(Helpers.UrlCenralDatabase, "1.14.0701.900", "Inwentaryzator", os, id).CheckForUpdate());
            Assert.False(new GetReleaseAppVerInfoService(Stopped, "1.0", "Inwentaryzator", os, id).CheckForUpdate());
        }

        [Fact]
        public void CentralBaseAddsAndRenamesOnlyValidEanCodes()
        {
            // Ticks currently have 18 digits, so Substring(6) leaves 12. One more digit makes 13,
            // the EAN-13 length, and the prefix differs on each run.
            var prefix = DateTime.Now.Ticks.ToString().Substring(6);
            // Only one last digit out of ten gives a valid check digit, and First picks it.
            var ean = Enumerable.Range(0, 10).Select(d => prefix + d).First(ToolEan.IsEan8Ean13);
            // The next digit, modulo 10, differs from the check digit, e.g. 7 → 8 or 9 → 0, so the
            // code fails the EAN check.
            var notEan = prefix + (ean.Last() - '0' + 1) % 10;
            var cb = CentralDbFacade.Instance;

            Assert.Null(cb.GetProduct(ean).Name);
            Assert.True(cb.AddProduct(new ProductRDC { Code = ean, Name = "Kawa" }));
            // AddProduct accepts an invalid code, but renaming it is ignored, as the last assert
            // shows.
            Assert.True(cb.AddProduct(new ProductRDC { Code = notEan, Name = "Herbata" }));
            Assert.Equal("Kawa", cb.GetProduct(ean).Name);

            new CbUpdateProductName(new ProductRDC { Code = ean, Name = "Kawa mielona" }).Execute();
            new CbUpdateProductName(new ProductRDC { Code = notEan, Name = "Herbata czarna" }).Execute();
            Assert.Equal("Kawa mielona", cb.GetProduct(ean).Name);
            Assert.Equal("Herbata", cb.GetProduct(notEan).Name);
        }
    }
}
