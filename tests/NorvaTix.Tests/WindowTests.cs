/*
 * Drives the broker window inside Sandbox through its buttons, tray menu and message boxes, using
 * helpers that UpdateTests also imports. The helpers open the window and handle its pending
 * messages, and they find controls by name anywhere in the control tree. They also answer message
 * boxes from a Forms timer, raise non-public handlers by reflection, and ask xdotool which windows
 * the X server shows. Tests that must see the broker listen first start the server process on 9080
 * and store an institution code, because a start without a code does not listen.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Elmetro.Ef.Broker.Control;
using Elmetro.Ef.Broker.Util;
using Xunit;

namespace NorvaTix.Tests
{
    /// <summary>
    /// The window as Program opens it: new NorvaTix(new Common()), shown, driven by its buttons.
    /// </summary>
    public class WindowTests
    {
        public WindowTests()
        {
            AppFolder.ResetSettings();
        }

        internal static Elmetro.Ef.Broker.NorvaTix Open()
        {
            var window = new Elmetro.Ef.Broker.NorvaTix(new Common());
            window.Show();
            // DoEvents runs the messages queued by Show before a test reads or clicks any control.
            Application.DoEvents();
            return window;
        }

        internal static T Find<T>(Form form, string name) where T : System.Windows.Forms.Control
        {
            // Single throws when the name is missing or used twice, so a renamed or duplicated
            // control fails the test at once.
            return (T)form.Controls.Find(name, true).Single();
        }

        internal static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Answers each message box the window opens from now on; returns how many it answered.</summary>
        internal static Func<int> AnswerMessageBoxes(DialogResult answer)
        {
            int answered = 0;
            // A Forms timer ticks through the message loop, so it still fires while a modal
            // message box runs its own loop; it is never stopped and keeps answering for the rest
            // of the domain.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only boxes still without a result are picked, so a box answered on one tick is
                // not counted again on the next.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None);
                if (box != null)
                {
                    answered++;
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            // The returned function reads the counter when called, so it reports every box
            // answered up to that moment.
            return () => answered;
        }

        internal static string Log(Form window)
        {
            return Find<TextBoxBase>(window, "txtLog").Text;
        }

        internal static void DoubleClickTray(Elmetro.Ef.Broker.NorvaTix window)
        {
            // ni_DoubleClick is non-public, so it is invoked by reflection with window.ni as the
            // sender.
            typeof(Elmetro.Ef.Broker.NorvaTix).GetMethod("ni_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window.ni, EventArgs.Empty });
        }

        /// <summary>The ids of the windows of that name that the X server shows, as xdotool lists them.</summary>
        internal static string[] OnScreen(string name)
        {
            Process xdotool = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"" + name + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Each output line is one window id; empty entries are dropped, so no match gives an
            // empty array.
            return xdotool.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void Window_opens_with_its_settings_and_tray_icon()
        {
            Sandbox.Run(() =>
            {
                var window = Open();

                Assert.True(window.Visible);
                Assert.Equal("127.0.0.1", Find<TextBox>(window, "txtIpAddress").Text);
                Assert.Equal("9000", Find<TextBox>(window, "txtPort").Text);
                Assert.True(Find<Button>(window, "btnServerStart").Enabled);
                Assert.False(Find<Button>(window, "btnServerStop").Enabled);
                Assert.True(window.ni.Visible);
                Assert.Equal("종료", window.ni.ContextMenuStrip.Items[0].Text);
            });
        }

        [Fact]
        public void Settings_save_the_institution_code_encrypted_and_the_start_uses_it()
        {
            StandIn.Start();
            Sandbox.Run(() =>
            {
                var window = Open();
                Click(window, "btnConfig");
                // A second click must not open a second config form.
                Click(window, "btnConfig");
                Form config = Application.OpenForms["ConfigForm"];
                Assert.Single(Application.OpenForms.Cast<Form>(), f => f.Name == "ConfigForm");

                Find<TextBox>(config, "txtYkiho").Text = "12345678";
                Click(config, "btnSave");

                Assert.Null(Application.OpenForms["ConfigForm"]);

                Click(window, "btnServerStart");
                Assert.True(Find<Button>(window, "btnServerStop").Enabled, Log(window));
            });
            // Read from the config file itself after the domain is gone, to see what was written
            // to disk.
            string stored = Elmetro.Ef.Broker.Contract.PublicTokenService.GetAppConfig("Ykiho", AppFolder.File("NorvaTix.exe.config"));
            Assert.NotEqual("12345678", stored);
            Assert.Equal("12345678", EncryptionUtil.DecryptStringFromBytes(stored));
        }

        [Fact]
        public void Start_without_an_institution_code_asks_for_it_and_does_not_listen()
        {
            Sandbox.Run(() =>
            {
                var window = Open();
                Click(window, "btnServerStart");

                Assert.Contains("환경설정에서 요양기관 기호를 입력해주세요.", Log(window));
                Assert.False(Find<Button>(window, "btnServerStop").Enabled);
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 9000));
            });
        }

        [Fact]
        public void Log_panel_hides_shows_and_clears()
        {
            Sandbox.Run(() =>
            {
                var window = Open();
                int height = window.Height;
                // Without an institution code the start still writes to the log, so the clear
                // button has text to remove.
                Click(window, "btnServerStart");

                Click(window, "btnLogHide");
                Assert.False(Find<TextBoxBase>(window, "txtLog").Visible);
                // Hiding the log makes the window 294 pixels shorter, and showing it again
                // restores the exact height.
                Assert.Equal(height - 294, window.Height);
                Assert.Equal("로그보기", Find<Button>(window, "btnLogHide").Text);

                Click(window, "btnLogHide");
                Assert.True(Find<TextBoxBase>(window, "txtLog").Visible);
                Assert.Equal(height, window.Height);
                Assert.Equal("로그숨기기", Find<Button>(window, "btnLogHide").Text);

                Assert.NotEqual("", Log(window));
                Click(window, "btnLogClear");
                Assert.Equal("", Log(window));
            });
        }

        [Fact]
        public void Window_hides_when_closing_is_declined_and_the_tray_shows_it()
        {
            Sandbox.Run(() =>
            {
                var window = Open();
                MethodInfo raise(string name) => typeof(System.Windows.Forms.Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
                Func<int> answered = AnswerMessageBoxes(DialogResult.No);
                // OnMouseClick is protected, so the close picture box is clicked by reflection;
                // answering No to the single prompt hides the window instead of closing it.
                raise("OnMouseClick").Invoke(Find<PictureBox>(window, "btnClose"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.Equal(1, answered());
                Assert.False(window.Visible);

                DoubleClickTray(window);
                Assert.True(window.Visible);
            });
        }

        [Fact]
        public void Tray_menu_exit_closes_the_program()
        {
            Sandbox.Run(() =>
            {
                var window = Open();
                // ni's first context-menu item is the one checked in the first test; clicking it
                // must close every form.
                window.ni.ContextMenuStrip.Items[0].PerformClick();
                Application.DoEvents();
                Assert.Empty(Application.OpenForms);
            });
        }

        [Fact]
        public void Minimize_and_ReStartToken_start_hidden_with_one_broker_and_the_tray_shows_the_window()
        {
            StandIn.Start();
            // The extra arguments are key and value pairs: the code, plus Broker.Minimize and
            // Broker.ReStartToken both set to Y.
            AppFolder.ResetSettings("Ykiho", EncryptionUtil.EncryptStringToBytes(BrokerTests.Ykiho), "Broker.Minimize", "Y", "Broker.ReStartToken", "Y");
            Sandbox.Run(() =>
            {
                // windows of earlier tests in this run can still be mapped on the X server: count only new ones
                string[] before = OnScreen("ELMETRO e-Form Broker");
                var window = Open();
                Action settleAndCallTwice = () =>
                {
                    // Sleeping on a worker thread through Pump gives the window a second of
                    // message handling before the calls.
                    StandIn.Pump(() => { System.Threading.Thread.Sleep(1000); return 0; });
                    // Both calls in a row must succeed against the one broker on 9000.
                    for (int i = 0; i < 2; i++)
                        Assert.True((bool)BrokerTests.Call("selectDocList", "ykiho=12345678&currentPage=1&recordCountPerPage=10")["result"]);
                };
                settleAndCallTwice();
                // No new visible window appears, so the program started hidden.
                Assert.Empty(OnScreen(window.Text).Except(before));

                DoubleClickTray(window);
                settleAndCallTwice();
                Assert.True(window.Visible);
                // After the tray double click the window appears as a new visible window on the X
                // server.
                Assert.NotEmpty(OnScreen(window.Text).Except(before));
            });
        }
    }
}
