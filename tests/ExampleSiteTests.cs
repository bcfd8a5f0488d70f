/*
 * End-to-end tests run the example site as a separate process, started by its bash script on a
 * loopback port, and drive its pages over HTTP. ExampleSite is a class fixture, so one server
 * serves every test in ExampleSiteTests and is killed when the fixture is disposed. Because the
 * tests share that server, they can see each other's saves, so each one reads its version numbers
 * from the page instead of assuming fixed ones.
 */
namespace Telerik.Versioning.Tests
{
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// The example site, served by its start script on a free loopback port.
    /// </summary>
    public sealed class ExampleSite : IDisposable
    {
        public const string ItemId = "6f1c2b7e-3d4a-4c5b-9e8f-0a1b2c3d4e5f";
        private readonly Process server;
        private readonly string address;

        public ExampleSite()
        {
            // Port 0 makes the OS pick a free port; the listener is stopped again so the start
            // script can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "example", "serve.sh");
            this.server = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" " + port) { UseShellExecute = false });
            this.address = "http://127.0.0.1:" + port + "/";
            // Polls Default.aspx once a second: a WebException is retried while i is below 120, so
            // about two minutes in all, after which, or on any other exception, the server is
            // killed and the exception rethrown.
            for (int i = 0; ; i++)
            {
                try
                {
                    this.Get("Default.aspx");
                    return;
                }
                catch (WebException) when (i < 120)
                {
                    Thread.Sleep(1000);
                }
                catch
                {
                    this.Dispose();
                    throw;
                }
            }
        }

        public string Get(string path)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(this.address + path);
            }
        }

        /// <summary>
        /// Posts the form of the page back with its hidden fields and the given values.
        /// </summary>
        public string Post(string page, NameValueCollection values)
        {
            // The caller's values win, because ?? keeps a field already set and only fills the
            // missing ones from the hidden inputs.
            NameValueCollection form = new NameValueCollection(values);
            // Expects hidden inputs written with their attributes in the order type, name, id,
            // value; values are HTML-decoded since they come from attribute text.
            foreach (Match field in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                form[field.Groups[1].Value] = form[field.Groups[1].Value] ?? WebUtility.HtmlDecode(field.Groups[2].Value);
            }
            using (WebClient client = new WebClient())
            {
                // The form's action is appended to the site address as it stands.
                string action = Regex.Match(page, "<form [^>]*action=\"([^\"]+)\"").Groups[1].Value;
                return Encoding.UTF8.GetString(client.UploadValues(this.address + action, form));
            }
        }

        public void Dispose()
        {
            // Runs kill on the bash process's id, then waits up to 30 seconds for it to exit.
            Process.Start("kill", this.server.Id.ToString()).WaitForExit();
            this.server.WaitForExit(30000);
        }
    }

    public class ExampleSiteTests : IClassFixture<ExampleSite>
    {
        private readonly ExampleSite site;

        public ExampleSiteTests(ExampleSite site)
        {
            this.site = site;
        }

        /// <summary>
        /// Posts the edited text as if the button named Save had been clicked.
        /// </summary>
        private string Save(string page, string text)
        {
            return this.site.Post(page, new NameValueCollection { { "Text", text }, { "Save", "Save" } });
        }

        private static int[] Versions(string page)
        {
            // Each "sfVersion.View(3," in the page yields 3, in page order.
            return Regex.Matches(page, @"sfVersion\.View\((\d+),").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        private string Preview(string query)
        {
            // The query goes right after sfvrscult=, so "&sfvrsver=5" leaves the culture empty,
            // while "xx-bogus&sfvrsver=5" sets a culture name.
            string page = this.site.Get("Preview.aspx?sfvrsid=" + ExampleSite.ItemId + "&sfvrscult=" + query);
            // Takes what is inside the View div; Singleline lets the lazy match span line breaks.
            return Regex.Match(page, "<div id=\"View\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;
        }

        [Fact]
        public void ListsTheSavedVersionsNewestFirst()
        {
            string page = this.site.Get("Default.aspx");
            int saved = Versions(page).Length;

            page = this.Save(this.Save(page, "first"), "second");

            // For example, with 2 versions already saved, the list after two more saves reads 4,
            // 3, 2, 1.
            Assert.Equal(Enumerable.Range(1, saved + 2).Reverse(), Versions(page));
            // The first row, the current version, has no Delete command.
            Assert.DoesNotContain("Delete$0", page);
            Assert.Contains("Delete$1", page);
        }

        [Fact]
        public void RollsBackThroughTheGrid()
        {
            string page = this.Save(this.site.Get("Default.aspx"), "old <i>text</i>");
            int old = Versions(page)[0];
            page = this.Save(page, "new text");
            // Gets the grid's postback target from the HTML-encoded __doPostBack call of row 1,
            // which holds the older of the two saves.
            string grid = Regex.Match(page, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;Delete\$1&#39;\)").Groups[1].Value;

            // Rolling back row 1 saves a new version, old + 2, that holds old's data.
            page = this.site.Post(page, new NameValueCollection { { "__EVENTTARGET", grid }, { "__EVENTARGUMENT", "Delete$1" } });

            Assert.Contains("Version " + old + " was restored.", page);
            Assert.Equal(old + 2, Versions(page)[0]);
            Assert.Contains("old <i>text</i>", this.Preview("&sfvrsver=" + (old + 2)));

            // Only the current version, first on the first page, can't be rolled back.
            page = this.site.Get("Paged.aspx");
            Assert.DoesNotContain("Delete$0", page);
            page = this.site.Post(page, new NameValueCollection { { "__EVENTTARGET", "Versions$ctl00$Grid" }, { "__EVENTARGUMENT", "Page$2" } });
            Assert.Contains("Delete$0", page);
        }

        [Fact]
        public void ServesTheScriptOfTheViewLinks()
        {
            string page = this.site.Get("Default.aspx");
            string script = WebUtility.HtmlDecode(Regex.Match(page, "<script src=\"/([^\"]+)\"").Groups[1].Value);

            Assert.Contains("SfVersion.Create(\"/Preview.aspx\",\"" + ExampleSite.ItemId + "\")", page);
            Assert.Contains("function radopen(", page);
            Assert.Contains("sfvrsver=", this.site.Get(script));
        }

        [Fact]
        public void PreviewShowsTheRequestedVersionWithLinksResolved()
        {
            string page = this.Save(this.site.Get("Default.aspx"), "plain text");
            int first = Versions(page)[0];
            this.Save(page, "<a href=\"~/Default.aspx\">home</a>");

            Assert.Contains("plain text", this.Preview("&sfvrsver=" + first));
            Assert.DoesNotContain("home", this.Preview("&sfvrsver=" + first));
            Assert.Contains("<a href=\"/Default.aspx\">home</a>", this.Preview("&sfvrsver=" + (first + 1)));
            // Each of these requests gives no list item: a version past the newest, no version, a
            // non-numeric version, an unknown culture and a malformed item id.
            Assert.DoesNotContain("<li>", this.Preview("&sfvrsver=" + (first + 100)));
            Assert.DoesNotContain("<li>", this.Preview(""));
            Assert.DoesNotContain("<li>", this.Preview("&sfvrsver=" + first + "x"));
            Assert.DoesNotContain("<li>", this.Preview("xx-bogus&sfvrsver=" + first));
            Assert.DoesNotContain("<li>", this.site.Get("Preview.aspx?sfvrsid=" + ExampleSite.ItemId + "x&sfvrsver=" + first));
        }
    }
}
