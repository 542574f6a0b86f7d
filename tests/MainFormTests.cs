/*
 * UI tests that open MainForm against a Python stub service shared through one collection fixture.
 * Private controls and fields are reached by reflection, message boxes are answered by a timer
 * that ticks while their modal loop runs, and the stub's item count and logged notices serve as
 * proof of what the form sent. Tests in the collection run one at a time because they share
 * environment variables, the current directory and the stub's state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Lannovik.Tests
{
    /// <summary>
    /// Runs stubs/service.py (local service and outside hosts) and points the proxy setting of
    /// this process at it, as the README's start command does for the program.
    /// </summary>
    public sealed class Stubs : IDisposable
    {
        public static readonly string Dir = FindStubs();
        public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
        readonly Process service;

        public Stubs()
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + SelfMini.PORT);
            Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1");
            Environment.SetEnvironmentVariable("PATH", Dir + ":" + Environment.GetEnvironmentVariable("PATH"));
            service = new Process { StartInfo = new ProcessStartInfo("python3", "service.py") { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true } };
            service.OutputDataReceived += (s, e) => { if (e.Data != null) Log.Enqueue(e.Data); };
            service.Start();
            service.BeginOutputReadLine();
            // Polls the count endpoint up to 50 times 100 ms, so construction waits at most about
            // five seconds for the service to answer.
            for (int i = 0; i < 50 && Local("/SyncGetter/getItemsCount") == null; i++) Thread.Sleep(100);
        }

        static string FindStubs()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, "stubs");
        }

        public static string Local(string path)
        {
            // Posts an empty body to a local endpoint and returns the answer text, or null when
            // the request fails.
            try { return new WebClient().UploadString("http://127.0.0.1:" + SelfMini.PORT + path, ""); }
            catch (WebException) { return null; }
        }

        public int Notices()
        {
            return Log.Count(l => l == "POST 127.0.0.1 /");
        }

        public void Dispose()
        {
            if (!service.HasExited) service.Kill();
        }
    }

    /// <summary>
    /// One shared Stubs instance for every test in the ui collection, with parallel runs turned
    /// off.
    /// </summary>
    [CollectionDefinition("ui", DisableParallelization = true)]
    public class UiCollection : ICollectionFixture<Stubs> { }

    [Collection("ui")]
    public class MainFormTests
    {
        readonly Stubs stubs;

        public MainFormTests(Stubs stubs)
        {
            this.stubs = stubs;
        }

        static T Get<T>(Form form, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        static MainForm Open()
        {
            var form = new MainForm();
            form.Show();
            return form;
        }

        /// <summary>Answers every message box shown while act runs; returns how many there were.</summary>
        static int Answering(DialogResult answer, Action act)
        {
            var shown = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            // Any modal form whose type name is MessageBoxForm gets the answer, which closes it;
            // the set counts each box once even if several ticks see it.
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    shown.Add(box);
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            try { act(); }
            finally { timer.Dispose(); }
            return shown.Count;
        }

        static string WaitForCount(string count)
        {
            string now = null;
            // Returns the last count seen, which differs from the expected one if it never arrived
            // within about five seconds.
            for (int i = 0; i < 50 && (now = Stubs.Local("/SyncGetter/getItemsCount")) != count; i++) Thread.Sleep(100);
            return now;
        }

        [Fact]
        public void StartOpensTheMainWindowAndClosingNotifiesTheService()
        {
            string[] names = { "listView1", "richTextBox2", "txtKeyword", "cbIncludeMonthlySales", "cbIncludeTianjin", "cbAppendItemId", "btnExport", "btnReCo", "btnClear", "button1", "button2", "cbBaoYou", "txtFilter", "nudSvrScore" };
            var missing = new List<string>();
            int columns = 0;
            int notices = stubs.Notices();
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            // Fires once the real Main has started its message loop, inspects the window, then
            // closes it so Main returns.
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                var form = Application.OpenForms.OfType<MainForm>().Single();
                missing.AddRange(names.Where(n => form.Controls.Find(n, true).Length == 0));
                columns = Get<ListView>(form, "listView1").Columns.Count;
                form.Close();
            };
            timer.Start();
            typeof(MainForm).Assembly.GetType("Lannovik.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            timer.Dispose();
            Assert.Empty(missing);
            Assert.Equal(4, columns);
            Assert.Equal(notices + 1, stubs.Notices());
        }

        [Fact]
        public void GatherLogsWhereTheHiddenStringsStopIt()
        {
            using (var form = Open())
            {
                Get<TextBox>(form, "txtKeyword").Text = "keyword";
                // The click must show no message box and leave CreateWebClient in the log text.
                Assert.Equal(0, Answering(DialogResult.OK, Get<Button>(form, "button1").PerformClick));
                Assert.Contains("CreateWebClient", Get<RichTextBox>(form, "richTextBox2").Text);
                Assert.False(Get<Button>(form, "btnReCo").Enabled);
            }
        }

        [Fact]
        public void RecoveryKeepsAFailedPageAndDisablesOnceNoneIsLeft()
        {
            using (var form = Open())
            {
                var pages = Get<List<int>>(form, "mErrorPages");
                var btnReCo = Get<Button>(form, "btnReCo");
                pages.Add(2);
                btnReCo.Enabled = true;
                // One box per click; the button stays enabled while a page is left and turns off
                // once the list is empty.
                Assert.Equal(1, Answering(DialogResult.OK, btnReCo.PerformClick));
                Assert.Equal(new[] { 2 }, pages);
                Assert.True(btnReCo.Enabled);

                pages.Clear();
                Assert.Equal(1, Answering(DialogResult.OK, btnReCo.PerformClick));
                Assert.False(btnReCo.Enabled);
            }
        }

        static string Export(MainForm form, bool check)
        {
            var rows = Get<ListView>(form, "listView1").Items;
            // Each row's text is column 0 and AddRange fills 1 to 3, so the sales texts are 300,
            // 月售 20 and 10, and only id=13 has 天津 in its school.
            rows.Add("http://item.example/item.htm?id=11").SubItems.AddRange(new[] { "4.9", "300", "school" });
            rows.Add("http://item.example/item.htm?id=12").SubItems.AddRange(new[] { "4.8", "月售 20", "school" });
            rows.Add("http://item.example/item.htm?id=13").SubItems.AddRange(new[] { "4.7", "10", "天津大学" });
            foreach (var box in new[] { "cbIncludeMonthlySales", "cbIncludeTianjin", "cbAppendItemId" }) Get<CheckBox>(form, box).Checked = check;
            Get<TextBox>(form, "txtKeyword").Text = "keyword";
            // A fresh temporary directory as current directory keeps each keyword.csv apart.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Assert.Equal(0, Answering(DialogResult.OK, Get<Button>(form, "btnExport").PerformClick));
            return File.ReadAllText("keyword.csv");
        }

        [Fact]
        public void ExportWritesTheCsvUploadsTheIdsAndShowsTheFolder()
        {
            var viewer = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The fake viewer writes its first argument to a file named shown beside itself,
            // proving which folder the export opened.
            File.WriteAllText(Path.Combine(viewer, "EXPORT_VIEWER"), "#!/bin/sh\necho \"$1\" > \"$(dirname \"$0\")/shown\"\n");
            Process.Start("chmod", "+x " + Path.Combine(viewer, "EXPORT_VIEWER")).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", viewer + ":" + path);
            Stubs.Local("/SyncGetter/clear");
            using (var form = Open())
            {
                try
                {
                    // All three rows with their IDs appended, joined by the platform newline; PATH
                    // is restored even if the export throws.
                    Assert.Equal("http://item.example/item.htm?id=11,11\nhttp://item.example/item.htm?id=12,12\nhttp://item.example/item.htm?id=13,13\n", Export(form, true));
                }
                finally { Environment.SetEnvironmentVariable("PATH", path); }
                // All three IDs reach the service, including any that the filters would drop.
                Assert.Equal("3", WaitForCount("3"));
                for (int i = 0; i < 50 && !File.Exists(Path.Combine(viewer, "shown")); i++) Thread.Sleep(100);
                Assert.Equal(Application.StartupPath, File.ReadAllText(Path.Combine(viewer, "shown")).Trim());
                Assert.False(Get<Button>(form, "btnExport").Enabled);
            }
        }

        [Fact]
        public void ExportLeavesOutMonthlySalesAndTianjinRowsUnlessChecked()
        {
            using (var form = Open())
            {
                // Rows 12 and 13 are dropped for their 月售 and 天津 texts.
                Assert.Equal("http://item.example/item.htm?id=11\n", Export(form, false));
            }
        }

        [Fact]
        public void ClearEmptiesTheServiceCountOnlyOnOk()
        {
            Stubs.Local("/SyncGetter/clear");
            // Seeds two IDs directly, through the proxy, so the count starts at 2.
            new WebClient().UploadString("http://collector.example/upload", "\"ids\"=7,8");
            using (var form = Open())
            {
                var btnClear = Get<Button>(form, "btnClear");
                Assert.Equal(1, Answering(DialogResult.Cancel, btnClear.PerformClick));
                Assert.Equal("2", Stubs.Local("/SyncGetter/getItemsCount"));
                // OK brings a second box, and only then is the count emptied.
                Assert.Equal(2, Answering(DialogResult.OK, btnClear.PerformClick));
                Assert.Equal("0", Stubs.Local("/SyncGetter/getItemsCount"));
            }
        }

        [Fact]
        public void ExitClosesOnlyOnOkAndNotifiesTheService()
        {
            int notices = stubs.Notices();
            using (var form = Open())
            {
                var button2 = Get<Button>(form, "button2");
                Assert.Equal(1, Answering(DialogResult.Cancel, button2.PerformClick));
                Assert.True(form.Visible);
                Assert.Equal(notices, stubs.Notices());
                Assert.Equal(1, Answering(DialogResult.OK, button2.PerformClick));
                Assert.False(form.Visible);
                Assert.Equal(notices + 1, stubs.Notices());
            }
        }

        [Fact]
        public void GoodsInfosReadsTheDetailAnswer()
        {
            using (var form = new MainForm())
            {
                var infos = form.getGoodsInfos("http://item.example/item.htm?id=1001");
                // The expected values are the stub's detail answers; id=999 fails and gives an
                // empty dictionary.
                Assert.Equal(new Dictionary<string, string> { { "收藏", "128" }, { "满减类型", "" }, { "月销量", "356" }, { "掌柜", "shop-a" }, { "学校", "school-a" } }, infos);
                Assert.Equal(new Dictionary<string, string> { { "收藏", "3" }, { "满减类型", "" }, { "月销量", "41" }, { "掌柜", "shop-c" }, { "学校", "school-c" } }, form.getGoodsInfos("http://item.example/item.htm?id=1003"));
                Assert.Empty(form.getGoodsInfos("http://item.example/item.htm?id=999"));
            }
        }

        [Fact]
        public void ConvertDateTimeIntGivesUnixSeconds()
        {
            // Allows two seconds of drift between the two clock reads.
            Assert.InRange(MainForm.ConvertDateTimeInt(DateTime.Now) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
        }
    }
}
