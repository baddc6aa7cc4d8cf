/*
 * Tests the update check made when the start button is clicked, with the server process serving
 * the server/update-release folder. The constructor stores an encrypted institution code and
 * deletes any updater and updater log, so each test starts with no updater installed. The window
 * runs inside Sandbox; the file, version and port checks run afterwards in the test's own domain.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Elmetro.Ef.Broker.Control;
using Elmetro.Ef.Broker.Util;
using Xunit;
using static NorvaTix.Tests.WindowTests;

namespace NorvaTix.Tests
{
    /// <summary>
    /// 서버시작's update check against a stand-in server whose release folder offers the updater
    /// (server/update-release: ElmetroAgentUpdate.exe, version 2.0.0).
    /// </summary>
    public class UpdateTests
    {
        private static readonly string Release = AppFolder.File("server/update-release");
        private static readonly string Updater = AppFolder.File("ElmetroAgentUpdate.exe");
        private static readonly string UpdaterLog = AppFolder.File("ElmetroAgentUpdate.log");

        public UpdateTests()
        {
            AppFolder.ResetSettings("Ykiho", EncryptionUtil.EncryptStringToBytes(BrokerTests.Ykiho));
            File.Delete(Updater);
            File.Delete(UpdaterLog);
        }

        [Fact]
        public void A_newer_updater_is_downloaded_recorded_and_launched_and_the_program_exits()
        {
            StandIn.Start(Release);
            Sandbox.Run(() =>
            {
                var window = Open();
                // OK is given to the single update prompt, after which every form of the program
                // is closed.
                Func<int> answered = AnswerMessageBoxes(DialogResult.OK);
                Click(window, "btnServerStart");
                Assert.Equal(1, answered());
                Assert.Empty(Application.OpenForms);
            });

            // The downloaded updater must have the same length as the release copy, and its
            // version must be recorded in the settings.
            Assert.Equal(new FileInfo(Path.Combine(Release, "ElmetroAgentUpdate.exe")).Length, new FileInfo(Updater).Length);
            Assert.Equal("2.0.0", new Common().AgentUpdateVersion);
            // The launched updater writes its log on its own, so the test waits up to about 10 s
            // for the file.
            for (int i = 0; i < 100 && !File.Exists(UpdaterLog); i++)
                Thread.Sleep(100);
            Assert.Contains("started", File.ReadAllText(UpdaterLog));
            // Nothing listens on 9000, because the broker never started.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 9000));
        }

        [Fact]
        public void The_installed_release_lets_the_start_listen()
        {
            StandIn.Start(Release);
            // With the release's updater and version already installed there is nothing newer, so
            // no updater runs and no log appears.
            File.Copy(Path.Combine(Release, "ElmetroAgentUpdate.exe"), Updater);
            AppFolder.WriteVersions("<add key=\"Elmetro.Ef.Agent.Update\" value=\"2.0.0\" />");
            Sandbox.Run(() =>
            {
                BrokerTests.StartBroker();
                new TcpClient("127.0.0.1", 9000).Close();
            });
            Assert.False(File.Exists(UpdaterLog));
        }

        [Fact]
        public void A_failing_update_check_is_retried_three_times_and_the_start_gives_up_or_ignored_with_No()
        {
            // With no server running, every check fails. Answering Yes retries three times, giving
            // four prompts, and the start gives up. Answering No accepts the failure after one
            // prompt, and the broker listens.
            StandIn.Stop();
            Sandbox.Run(() =>
            {
                var window = Open();
                Func<int> answered = AnswerMessageBoxes(DialogResult.Yes);
                Click(window, "btnServerStart");
                Assert.Equal(4, answered());
                Assert.False(Find<Button>(window, "btnServerStop").Enabled);
            });
            Sandbox.Run(() =>
            {
                var window = Open();
                Func<int> answered = AnswerMessageBoxes(DialogResult.No);
                Click(window, "btnServerStart");
                Assert.Equal(1, answered());
                Assert.True(Find<Button>(window, "btnServerStop").Enabled, Log(window));
                new TcpClient("127.0.0.1", 9000).Close();
            });
        }
    }
}
