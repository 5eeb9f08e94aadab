/*
 * Runs the program's online paths against a local server process. DDFServer takes a free loopback
 * port, starts stubs/ddfserver.py on it with a new root folder, and sets http_proxy to that port.
 * Tests can stop and restart it to leave the client without an answer. OnlineTests uses the shared
 * program fixture's settings and language objects with OnlineUtil, DDF_HTTPControl,
 * SettingsSaveHelper and DDF_HTMLResponse. It checks upload numbering, update downloads and the
 * versions they record, failure without a host, version comparison, and reading of the server's
 * status comments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using DDFCreator.DDFOnline;
using DDFCreator.DDFOnline.HTML;
using DDFCreator.OtherWindows;
using DDFCreator.Utils;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// Starts the DDF server's stand-in from stubs/ on a free port of this machine, with a folder
    /// of its own, and points the program's HTTP client at it through http_proxy.
    /// </summary>
    public class DDFServer : IDisposable
    {
        private Process server;
        private int port;
        /// <summary>
        /// Unique per fixture instance; the constructor creates UPDATE/LANGUAGE below it.
        /// </summary>
        public string Root = Path.Combine(Path.GetTempPath(), "ddfserver-" + Guid.NewGuid().ToString("N"));

        public DDFServer()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped so the server
            // can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Directory.CreateDirectory(Path.Combine(Root, "UPDATE", "LANGUAGE"));
            Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        }

        public void Start()
        {
            string stubs = Application.StartupPath;
            // Climbs from StartupPath through the parent folders until stubs/ddfserver.py exists;
            // if none has it, GetDirectoryName ends at null and Path.Combine throws.
            while (!File.Exists(Path.Combine(stubs, "stubs", "ddfserver.py")))
                stubs = Path.GetDirectoryName(stubs);
            // UseShellExecute must be false to redirect the output.
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(stubs, "stubs", "ddfserver.py") + "\" --port " + port + " --root \"" + Root + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Start blocks until the script writes its first line.
            server.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Tests call this mid-way as well; Start then runs the server again on the same port
            // and root.
            server.Kill();
            server.WaitForExit();
        }
    }

    /// <summary>
    /// Upload to and download from the DDF server through OnlineUtil and DDF_HTTPControl.
    /// </summary>
    [Collection("Program")]
    public class OnlineTests : IClassFixture<DDFServer>
    {
        private ProgramFixture program;
        private DDFServer server;

        public OnlineTests(ProgramFixture fixture, DDFServer stub)
        {
            program = fixture;
            server = stub;
        }

        /// <summary>
        /// Tests turn the connection test off; only the test without a reachable host switches it
        /// on.
        /// </summary>
        private void ConnectionTest(bool on)
        {
            program.Main.Save.SetSetting("performConnectionTest", on ? "true" : "false");
        }

        [Fact]
        public void UploadSendsTheDocumentWithItsImagesAndNumbersAnExistingName()
        {
            program.Run(() =>
            {
                ConnectionTest(false);
                DDFForm form = program.Main.openDDF(UI.Data("all.xml"));
                // The server stores the upload under the document's file name.
                string name = Path.GetFileName(form.Elem.ActualPath);
                UI.Click(program.Main, "menuUpload");
                string uploads = Path.Combine(server.Root, "uploads");
                System.Xml.XmlDocument uploaded = new System.Xml.XmlDocument();
                uploaded.Load(Path.Combine(uploads, name));
                // The stored XML must match the document's root, and its image is uploaded with
                // it.
                Assert.Equal(form.Ddf.getRootNode().OuterXml, uploaded.DocumentElement.OuterXml);
                Assert.True(File.Exists(Path.Combine(uploads, "Light.gif")));

                // A second upload of the same name asks twice, for the XML and for the image; both
                // Yes answers lead to copies with the suffix _1.
                var messages = UI.Modal(() => UI.Click(program.Main, "menuUpload"), UI.Answer("Yes"), UI.Answer("Yes"));
                Assert.Equal(2, messages.Count(m => m.StartsWith("A file of this name is already on the server")));
                Assert.True(File.Exists(Path.Combine(uploads, Path.GetFileNameWithoutExtension(name) + "_1.xml")));
                Assert.True(File.Exists(Path.Combine(uploads, "Light_1.gif")));

                // Ohne Antwort des Servers auf die Frage nach dem Namen: ein Fehler des Hochladens
                server.Dispose();
                try
                {
                    // With the server killed, Upload must report Error; finally restarts it on the
                    // same port.
                    Assert.Equal(OnlineUtil.UploadState.Error, new OnlineUtil(program.Main.Save, program.Main.Language).Upload("x.xml", new MemoryStream(Encoding.ASCII.GetBytes("<device/>"))));
                }
                finally
                {
                    server.Start();
                }

                // Ein Server, der die Datei nicht ablegen kann und ohne Antwort bleibt: ebenso ein Fehler
                Directory.Move(uploads, uploads + ".kept");
                File.WriteAllText(uploads, "");
                try
                {
                    Assert.Equal(OnlineUtil.UploadState.Error, new OnlineUtil(program.Main.Save, program.Main.Language).Upload("x.xml", new MemoryStream(Encoding.ASCII.GetBytes("<device/>"))));
                }
                finally
                {
                    File.Delete(uploads);
                    Directory.Move(uploads + ".kept", uploads);
                }
            });
        }

        [Fact]
        public void DownloadFetchesTheNewerFilesAndRecordsTheirVersions()
        {
            program.Run(() =>
            {
                ConnectionTest(false);
                // Ticks make the names and versions unique, so settings left from earlier runs
                // cannot make these files look current.
                string language = "Test" + DateTime.Now.Ticks + ".xcl";
                string version = "9." + DateTime.Now.Ticks;
                File.WriteAllText(Path.Combine(server.Root, "UPDATE", "version.upd"), "<version><DDFCreator2.exe>" + version
                    + "</DDFCreator2.exe><Language><" + language + ">1.3</" + language + "></Language></version>");
                File.WriteAllText(Path.Combine(server.Root, "UPDATE", "DDFCreator2.exe"), "new program");
                File.WriteAllText(Path.Combine(server.Root, "UPDATE", "LANGUAGE", language), "<language name=\"Test\" />");
                OnlineUtil.DownloadState state = OnlineUtil.DownloadState.Error;
                // The handler checks the list window: both files in order, the language shown as
                // "V 1.3", then confirms.
                UI.Modal(() => state = new OnlineUtil(program.Main.Save, program.Main.Language).ddfeUpdate(), list =>
                {
                    ListView files = (ListView)UI.Find(list, "listViewFiles");
                    Assert.Equal(new[] { "DDFCreator2.exe", language }, files.Items.Cast<ListViewItem>().Select(i => i.Text));
                    Assert.Equal("V 1.3", files.Items[1].SubItems[2].Text);
                    ((Button)UI.Find(list, "buttonOK")).PerformClick();
                });
                Assert.Equal(OnlineUtil.DownloadState.Success, state);
                // The program file is written under ElementUtil.updateApplicationName in the
                // startup folder, language files under Language.
                string update = Path.Combine(Application.StartupPath, ElementUtil.updateApplicationName);
                string downloaded = Path.Combine(Application.StartupPath, "Language", language);
                Assert.Equal("new program", File.ReadAllText(update));
                Assert.Equal("<language name=\"Test\" />", File.ReadAllText(downloaded));
                // Each downloaded file's version is recorded in the settings under its file name.
                Assert.Equal("1.3", program.Main.Save.GetSetting(language));
                Assert.Equal(version, program.Main.Save.GetSetting("DDFCreator2.exe"));
                File.Delete(update);

                // Eine Datei, die der Server nicht liefert, lässt die vorhandene unberührt, auch nach einer, die er liefert
                File.Delete(Path.Combine(server.Root, "UPDATE", "LANGUAGE", language));
                // A 20000-character file the server can deliver, listed beside one it no longer
                // has; both are at 1.4, newer than the recorded 1.3.
                File.WriteAllText(Path.Combine(server.Root, "UPDATE", "LANGUAGE", "A" + language), new string('x', 20000));
                File.WriteAllText(Path.Combine(server.Root, "UPDATE", "version.upd"), "<version><Language><A" + language + ">1.4</A" + language + "><" + language + ">1.4</" + language + "></Language></version>");
                UI.Modal(() => state = new OnlineUtil(program.Main.Save, program.Main.Language).ddfeUpdate(), list => ((Button)UI.Find(list, "buttonOK")).PerformClick());
                Assert.Equal(OnlineUtil.DownloadState.Error, state);
                Assert.Equal("<language name=\"Test\" />", File.ReadAllText(downloaded));
                File.Delete(downloaded);
                File.Delete(Path.Combine(Application.StartupPath, "Language", "A" + language));

                // Nichts Neueres: nichts wird geladen
                File.WriteAllText(Path.Combine(server.Root, "UPDATE", "version.upd"), "<version><DDFCreator2.exe>1.0</DDFCreator2.exe><Language /></version>");
                // Version 1.0 is not newer and no language is listed; this call runs without
                // UI.Modal, so it must finish without showing the file list.
                Assert.Equal(OnlineUtil.DownloadState.NothingDownloaded, new OnlineUtil(program.Main.Save, program.Main.Language).ddfeUpdate());
            });
        }

        [Fact]
        public void WithoutAReachableHostBothEndAfterThreeTries()
        {
            program.Run(() =>
            {
                // With the connection test on, both operations are expected to fail here.
                ConnectionTest(true);
                try
                {
                    OnlineUtil online = new OnlineUtil(program.Main.Save, program.Main.Language);
                    Stopwatch watch = Stopwatch.StartNew();
                    Assert.Equal(OnlineUtil.DownloadState.Error, online.ddfeUpdate());
                    // 3 × 2 × 1500 = 9000 ms is only a lower bound on the time the three tries
                    // take.
                    Assert.True(watch.ElapsedMilliseconds >= 3 * 2 * 1500);
                    Assert.Equal(OnlineUtil.UploadState.Error, online.Upload("x.xml", new MemoryStream(Encoding.ASCII.GetBytes("<device/>"))));
                    // Nothing may have been stored by the failed upload.
                    Assert.False(Directory.Exists(Path.Combine(server.Root, "uploads")) && File.Exists(Path.Combine(server.Root, "uploads", "x.xml")));
                    // Die Verbindung selbst gibt ohne Host auf, statt sich ohne Ende neu zu rufen
                    DDF_HTTPControl connection = new DDF_HTTPControl(program.Main.Language, program.Main.Save);
                    // Without a host the upload throws WebException, and the download ends with -1
                    // from DoDownload.
                    Assert.Throws<WebException>(() => connection.UploadFile(new MemoryStream(new byte[1]), "x.xml"));
                    connection.DownloadFile(new MemoryStream(), "version.upd");
                    Assert.Equal(-1, connection.DoDownload());
                }
                finally
                {
                    // Switched off in finally so later tests skip the connection test.
                    ConnectionTest(false);
                }
            });
        }

        [Fact]
        public void NewerVersionsCompareMainNumberThenDigits()
        {
            program.Run(() =>
            {
                // Expected by the assertion: Local 1.2 against 1.15 is not newer, Equal 2.0
                // against 2.00 is the same, and Older 2.5 against 1.9 has a lower main number.
                // Newer 2.05 against 2.1 and Whole 2 against 2.1 share the main number but have
                // lower digits. Missing.xcl has no local file or setting and is listed too.
                SettingsSaveHelper save = program.Main.Save;
                save.AddSetting("Local.xcl", "1.2");
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Versions"));
                foreach (string file in new[] { "Local.xcl", "Equal.xcl", "Older.xcl", "Newer.xcl" })
                    File.WriteAllText(Path.Combine(Application.StartupPath, "Versions", file), "");
                save.AddSetting("Equal.xcl", "2.0");
                save.AddSetting("Older.xcl", "2.5");
                save.AddSetting("Newer.xcl", "2.05");
                save.AddSetting("Whole.xcl", "2");
                File.WriteAllText(Path.Combine(Application.StartupPath, "Versions", "Whole.xcl"), "");
                // The server's versions sit below a Versions element, the folder name also passed
                // to FilesToUpdate.
                save.loadVersionFile(new MemoryStream(Encoding.ASCII.GetBytes("<version><Versions><Local.xcl>1.15</Local.xcl>"
                    + "<Equal.xcl>2.00</Equal.xcl><Older.xcl>1.9</Older.xcl><Newer.xcl>2.1</Newer.xcl><Whole.xcl>2.1</Whole.xcl><Missing.xcl>0.1</Missing.xcl></Versions></version>")));
                Assert.Equal(new[] { "Newer.xcl", "Whole.xcl", "Missing.xcl" }, save.FilesToUpdate("Versions").Select(p => p.getFileName()));
            });
        }

        [Fact]
        public void TheServersAnswersAreRead()
        {
            program.Run(() =>
            {
                DDF_HTMLResponse response = new DDF_HTMLResponse(program.Main.Language);
                // Builds a page carrying the status in an HTML comment.
                Func<string, Stream> page = status => new MemoryStream(Encoding.UTF8.GetBytes("<html><!-- STATUS: " + status + " --></html>"));
                Assert.True(response.FileExists(page("1")));
                Assert.False(response.FileExists(page("0")));
                // A page without a status comment counts as no file.
                Assert.False(response.FileExists(new MemoryStream(Encoding.UTF8.GetBytes("<html>no status</html>"))));
                Assert.Equal(DDF_HTMLResponse.ResponseState.Success, response.ReadProcessHTML(page("SUCCESSFUL")));
                DDF_HTMLResponse.ResponseState state = DDF_HTMLResponse.ResponseState.Success;
                // The UPLOAD status shows a message box, and its text is collected by UI.Modal.
                var messages = UI.Modal(() => state = response.ReadProcessHTML(page("UPLOAD|Datei zu gro&szlig;|Bitte &uuml;berpr&uuml;fen")));
                Assert.Equal(DDF_HTMLResponse.ResponseState.Error, state);
                // In the expected text the first part stays as sent, the entities in the second
                // are decoded, and each part ends with a newline.
                Assert.Equal("Datei zu gro&szlig;\nBitte überprüfen\n", messages.Single());
            });
        }
    }
}
