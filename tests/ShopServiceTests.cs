/*
 * Runs a Python shop stub as a local HTTP server and checks the PrestaShop reader and the REST
 * request helper against its fixed data. xUnit builds one ShopService for the whole
 * ShopServiceTests class and passes it to each test through the constructor. After the last test
 * it disposes the fixture, which kills the process. The tests take the stub's URL and the shared
 * key from it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SolmeRix.PrestaShopOnlineModule;
using SolmeRix.RESTModule;
using Xunit;

namespace Inwentaryzator.Tests
{
    /// <summary>
    /// The shop stand-in (stubs/shop-service, its own data.json) run with python3 on a free port
    /// for the tests of one class.
    /// </summary>
    public sealed class ShopService : IDisposable
    {
        public const string Key = "TESTKEY0123456789";
        private readonly Process process;

        public ShopService()
        {
            // Binding a listener to port 0 lets the system pick a free port, which is read and
            // then released so the stub can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Walks up from the test binaries' folder until it finds the folder that holds the
            // stub script. That folder then serves as the working directory, so the relative
            // script path resolves.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs/shop-service/server.py")))
                dir = dir.Parent;
            process = Process.Start(new ProcessStartInfo("python3", "stubs/shop-service/server.py " + port + " " + Key)
            {
                UseShellExecute = false,
                WorkingDirectory = dir.FullName
            });
            Url = "http://127.0.0.1:" + port;
            // Tries to connect up to 100 times, 50 ms apart, about five seconds in all, and
            // returns at the first accepted connection. If none is accepted, the constructor still
            // returns.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(50);
                }
            }
        }

        public string Url { get; }

        public void Dispose()
        {
            // WaitForExit after Kill makes sure the process has ended by the time Dispose returns.
            process.Kill();
            process.WaitForExit();
        }
    }

    public class ShopServiceTests : IClassFixture<ShopService>
    {
        private readonly ShopService shop;

        public ShopServiceTests(ShopService shop)
        {
            this.shop = shop;
        }

        [Fact]
        public void CustomersAreListedAndReadWithTheirFlags()
        {
            var presta = new PrestaOnlineGet(shop.Url, ShopService.Key);
            var ids = presta.getCustomersIdList();
            Assert.Equal(new[] { 1, 2, 5 }, ids);

            var customers = presta.getCustomersData(ids);
            // Customers come back in the order of the ids passed in, and their flags print as True
            // or False through string.Join.
            Assert.Equal(ids, customers.Select(x => x.Id));
            Assert.Equal("Jan Kowalski jan.kowalski@example.com True False",
                         string.Join(" ", customers[0].Firstname, customers[0].Lastname, customers[0].Email, customers[0].Active, customers[0].Deleted));
            Assert.Equal("Wójcik False True", string.Join(" ", customers[1].Lastname, customers[1].Active, customers[1].Deleted));
        }

        [Fact]
        public void OnlyValidOrdersInAPaidStateAreRead()
        {
            var presta = new PrestaOnlineGet(shop.Url, ShopService.Key);
            var ids = presta.getOrdersIdList();
            Assert.Equal(new[] { 10, 11, 12, 13 }, ids);

            // 11 is in the unpaid state, 12 is not valid.
            var paid = presta.getPaidOrdersIdList(ids);
            Assert.Equal(new[] { 10, 13 }, paid.Select(x => x.Id));
            Assert.Equal(12.50m, paid[0].TotalProducts);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 20, 0), paid[0].DateAdd);
            Assert.Equal("ZAM000010", paid[0].Reference);
            Assert.Equal(1, paid[0].CustomerId);
            Assert.Equal(1234.56m, paid[1].TotalProducts);
        }

        [Fact]
        public void AWrongKeyIsRefused()
        {
            var presta = new PrestaOnlineGet(shop.Url, "ZLYKLUCZ");
            // A refused key surfaces as a WebException whose response carries status 401.
            var ex = Assert.Throws<WebException>(() => presta.getCustomersIdList());
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)ex.Response).StatusCode);
        }

        [Fact]
        public void FormPostsCarryTheFieldTheCallNames()
        {
            // The text mixes Polish letters, an ampersand and markup, so the echo shows them sent
            // and returned unchanged. The plain POST names its form field data, and the authorized
            // POST names it xml.
            const string text = "Zażółć gęślą jaźń & <x a=\"1\"/>";
            Assert.Equal("data=" + text, new RESTRequest(shop.Url + "/echo").requestByPOST(text));
            Assert.Equal("xml=" + text, new RESTRequest(shop.Url + "/api/echo", ShopService.Key, "").requestByAuthorizedPOST(text));
        }
    }
}
