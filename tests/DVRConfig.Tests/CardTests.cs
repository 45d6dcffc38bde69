/*
 * Checks the recorder's memory card as the main form shows it: the Information tab's capacity and
 * use, the card files grid with download and cancel, and formatting. Each test runs against a
 * StandInRecorder whose card folder Card fills with random files. The last two tests work beneath
 * the form: Answering runs one controller call against a one-shot loopback listener that replies
 * with chosen bytes, to see which download chunks and file entries are taken or refused. Downloads
 * run in the background, so the tests poll labels with WaitFor.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using StackLtd.Framework.IO;
using Xunit;
using static DVRConfig.Tests.FormDriver;

namespace DVRConfig.Tests
{
    public class CardTests
    {
        [Fact]
        public void InformationTabShowsTheRecordersCard()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // 3 s and 5 s at the config's 8 Mbit/s; 8,000,000 bytes take 8 MB of a 2048 MB
                // (2 GB) card, which leaves 2040 MB, 1.99 GB.
                ChannelTests.SetRecorderConfig(recorder, "card_total_mb", "2048", "recorder.txt");
                Card(recorder, 3000000, 5000000);
                Form1 form = ConnectedForm(recorder);

                // The card is read after connecting, so the labels are polled for up to 10 seconds
                // until the format appears.
                Assert.True(WaitFor(() => Get<Label>(form, "uxFormat").Text == "FAT32", 10000));
                Assert.Equal("2 GB", Get<Label>(form, "uxCapacity").Text);
                Assert.Equal("8 MB", Get<Label>(form, "uxUsedSpace").Text);
                Assert.Equal("1.99 GB", Get<Label>(form, "uxFreeSpace").Text);
                // The 3 s and 5 s files add up to the eight seconds shown.
                Assert.Equal("00:00:08", Get<Label>(form, "uxRecUsed").Text);
                RecorderConnectionTests.Close(form, recorder);
            }
        }

        [Fact]
        public void CardFilesTabListsTheFilesAndDownloadsTheCheckedOnes()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                // Three files of 3,000,000, 200,000 and 1000 bytes.
                string[] files = Card(recorder, 3000000, 200000, 1000);
                // REC1's write time is fixed so that the grid's date cell can be compared in the
                // current culture's "g" format.
                File.SetLastWriteTime(files[0], new DateTime(2024, 5, 6, 7, 8, 0));
                string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(target);
                Form1 form = ConnectedForm(recorder);
                DataGridView grid = CardFilesTab(form);
                Button download = Get<Button>(form, "uxCFDownload");

                Assert.Equal(3, grid.RowCount);
                Assert.Equal("REC1.mpg", grid.Rows[0].Cells[1].Value);
                Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 0).ToString("g"), grid.Rows[0].Cells[2].Value);
                Assert.Equal("00:00:03", grid.Rows[0].Cells[3].Value);
                // 3,000,000 bytes over 1,048,576 bytes per MB is 2.86 MB to two places. At 8
                // Mbit/s, which is 1,000,000 bytes a second, it lasts three seconds.
                Assert.Equal("2.86 MB", grid.Rows[0].Cells[4].Value);

                // A folder of the file's name in the way stops the download, and leaves the tabs free.
                Directory.CreateDirectory(Path.Combine(target, "REC1.mpg"));
                Get<TextBox>(form, "uxSaveTo").Text = target;
                // Cell 0 is the tick box that chooses a file for download.
                grid.Rows[0].Cells[0].Value = true;
                download.PerformClick();
                Assert.True(WaitFor(() => Get<Label>(form, "uxDownloadStatus").Text == "Download stopped", 10000));
                ShowTab(form, "tabInformation");
                Get<Button>(form, "uxRefresh").PerformClick();
                // After the stopped download, the Information tab's Load button is enabled again.
                Assert.True(Get<Button>(form, "uxLoad").Enabled);
                CardFilesTab(form);
                Directory.Delete(Path.Combine(target, "REC1.mpg"));

                // No folder: a checked file leaves Download off; with the folder the next check turns it on.
                Get<TextBox>(form, "uxSaveTo").Text = "";
                grid.Rows[0].Cells[0].Value = true;
                // With the save folder empty, a ticked file alone does not enable Download.
                Assert.False(download.Enabled);
                Get<TextBox>(form, "uxSaveTo").Text = target;
                grid.Rows[2].Cells[0].Value = true;
                // Download is enabled again at the next tick once the folder is set, with REC1 and
                // REC3 ticked.
                Assert.True(download.Enabled);

                download.PerformClick();
                Assert.True(WaitFor(() => Get<Label>(form, "uxDownloadStatus").Text == "Download complete", 20000));
                Assert.Equal(File.ReadAllBytes(files[0]), File.ReadAllBytes(Path.Combine(target, "REC1.mpg")));
                Assert.Equal(File.ReadAllBytes(files[2]), File.ReadAllBytes(Path.Combine(target, "REC3.mpg")));
                // Only the ticked files are fetched, byte for byte; the unticked REC2 is not
                // written.
                Assert.False(File.Exists(Path.Combine(target, "REC2.mpg")));
                // The finished row's cell 5 holds 100 as a ushort.
                Assert.Equal((ushort)100, grid.Rows[0].Cells[5].Value);
                RecorderConnectionTests.Close(form, recorder);
            }
        }

        [Fact]
        public void CancelStopsARunningDownload()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                string[] files = Card(recorder, 0);
                // REC1 is stretched to 1 << 30 bytes so that the download runs long enough to be
                // cancelled.
                using (FileStream big = File.OpenWrite(files[0]))
                    big.SetLength(1L << 30);
                string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(target);
                Form1 form = ConnectedForm(recorder);
                DataGridView grid = CardFilesTab(form);
                Get<TextBox>(form, "uxSaveTo").Text = target;
                grid.Rows[0].Cells[0].Value = true;

                Get<Button>(form, "uxCFDownload").PerformClick();
                Assert.True(WaitFor(() => Get<Label>(form, "uxDownloadStatus").Text.StartsWith("Downloading REC1.mpg"), 10000));
                Get<Button>(form, "uxCFCancel").PerformClick();
                Assert.True(WaitFor(() => Get<Label>(form, "uxDownloadStatus").Text == "Download stopped", 10000));
                // After the cancel, no file is left in the target folder.
                Assert.Empty(Directory.GetFiles(target));
                Assert.True(Get<Button>(form, "uxCFDownload").Enabled);
                RecorderConnectionTests.Close(form, recorder);
            }
        }

        [Fact]
        public void FormatDriveEmptiesTheCard()
        {
            using (StandInRecorder recorder = new StandInRecorder())
            {
                Card(recorder, 3000000, 1000);
                Form1 form = ConnectedForm(recorder);
                DataGridView grid = CardFilesTab(form);
                Assert.Equal(2, grid.RowCount);

                // The user answers Yes to "Are you sure", then OK to "CF card formatted!".
                ShowTab(form, "tabInformation");
                using (WhenShown(IsMessageBox, sure =>
                {
                    Press(sure, "Yes");
                    // The second handler is queued only after Yes, and it waits for the box titled
                    // Compact Flash Card Format.
                    WhenShown(f => IsMessageBox(f) && f.Text == "Compact Flash Card Format", done => Press(done, "OK"));
                }))
                    Get<Button>(form, "uxFormatDrive").PerformClick();

                Assert.Empty(Directory.GetFiles(Path.Combine(recorder.StateDir, "card")));
                // The grid empties as well as the card folder.
                Assert.Equal(0, grid.RowCount);
                Assert.Equal("0 KB", Get<Label>(form, "uxUsedSpace").Text);
                Assert.Equal("00:00:00", Get<Label>(form, "uxRecUsed").Text);
                RecorderConnectionTests.Close(form, recorder);
            }
        }

        [Theory]
        [InlineData("rec1.MPG", 0u, true)]
        [InlineData("REC2.mpg", 0u, false)]
        [InlineData("REC1.mpg", 100u, false)]
        public void AChunkIsWrittenOnlyWhenTheReplyEchoesTheFileAndOffset(string name, uint offset, bool written)
        {
            // Reply layout as built here: the ASCII file name from byte 0, zero bytes up to 32,
            // the offset at 32, the length 3 at 36, and the three data bytes from 40.
            byte[] reply = new byte[40 + 3];
            System.Text.Encoding.ASCII.GetBytes(name, 0, name.Length, reply, 0);
            // BitConverter writes in the machine's byte order.
            BitConverter.GetBytes(offset).CopyTo(reply, 32);
            BitConverter.GetBytes(3u).CopyTo(reply, 36);
            new byte[] { 7, 8, 9 }.CopyTo(reply, 40);
            MemoryStream output = new MemoryStream();
            uint count = 0;

            // The request is for REC1.mpg at offset 0, 3 bytes. rec1.MPG is taken, so the name is
            // matched without regard to case; another name, or offset 100, is refused and nothing
            // is written.
            bool result = Answering(reply, control => control.DownloadCFCardFileChunk("REC1.mpg", 0, 3, new BinaryWriter(output), ref count));

            Assert.Equal(written, result);
            Assert.Equal(written ? new byte[] { 7, 8, 9 } : new byte[0], output.ToArray());
        }

        [Fact]
        public void AFileEntryReplyOfTheWrongLengthIsRefused()
        {
            CFCardFileSpec spec = new CFCardFileSpec();

            // 73 bytes is not the length of a file entry, so the call returns false and sets spec
            // to null.
            Assert.False(Answering(new byte[73], control => control.GetCFCardFileSpec(0, ref spec)));
            Assert.Null(spec);
        }

        // Cards the recorder with REC1.mpg, REC2.mpg, ... of the given sizes, filled with random bytes.
        private static string[] Card(StandInRecorder recorder, params int[] sizes)
        {
            string card = Path.Combine(recorder.StateDir, "card");
            // A recursive Directory.Delete throws if the folder is absent, so the recorder's state
            // must already have a card folder; it is emptied and made again.
            Directory.Delete(card, true);
            Directory.CreateDirectory(card);
            // One Random serves every file made in a call, so their contents differ.
            Random random = new Random();
            return sizes.Select((size, i) =>
            {
                byte[] content = new byte[size];
                random.NextBytes(content);
                // i is zero-based, so the first size becomes REC1.mpg.
                string path = Path.Combine(card, "REC" + (i + 1) + ".mpg");
                File.WriteAllBytes(path, content);
                return path;
            }).ToArray();
        }

        private static DataGridView CardFilesTab(Form1 form)
        {
            Get<TabControl>(form, "tabControl1").SelectedTab = Get<TabPage>(form, "tabCardReader");
            // The tab is given half a second to list the card before the grid is returned.
            Pump(500);
            return Get<DataGridView>(form, "uxCFCardGrid");
        }

        // Runs a controller call against a listener that answers its one request with the given reply data.
        internal static bool Answering(byte[] reply, Func<dvrController, bool> call)
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint
            // below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread recorder = new Thread(() =>
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        DVR2Packetizer packetizer = new DVR2Packetizer();
                        NetworkStream stream = client.GetStream();
                        // One request is read and answered with a message carrying the request's
                        // own command and the given reply data.
                        byte[] frame = packetizer.GetBytes(packetizer.CreateMessage(packetizer.Read(stream).Command, reply));
                        stream.Write(frame, 0, frame.Length);
                        // Shutting down the sending side ends the stream after the reply.
                        client.Client.Shutdown(SocketShutdown.Send);
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped before a request came; the call has failed already.
                }
            });
            recorder.Start();
            EthernetTransport transport = new EthernetTransport();
            transport.Configure("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // The controller is wired straight to the transport, with no form or connection
            // manager in between.
            dvrController control = new dvrController("test");
            control.TransportLayer = transport;
            try
            {
                return call(control);
            }
            finally
            {
                // Waits up to 5 seconds for the reply thread. Stopping the listener then ends an
                // AcceptTcpClient that is still waiting because call never connected, and the
                // thread's catch absorbs that.
                recorder.Join(5000);
                listener.Stop();
                transport.Disconnect();
            }
        }
    }
}
