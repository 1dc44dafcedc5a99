/*
 * Drives the updater form inside the test process against a temporary media folder that holds one
 * hand-built .3060 package and an "M3060 Update" folder. The working directory is set to the root,
 * so the drive folders the updater writes land there. The constructor builds the package from
 * Record's header-plus-bytes records. ShowUpdater, Key and Text open the form, feed it key
 * releases and read its labels, and PumpUntilDone lets its timers run until an update finishes.
 * One test also starts a separately compiled program that waits for the exit notification. Dispose
 * restores the directory and environment and removes the files the updates write.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using M3060.Drivers;
using M3060_Update_Application;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// The updater (001): it lists the *.3060 packages and the "M3060 Update" folder on the media
    /// that DNT1: names, has the weighing program exit, applies the update and asks for power off.
    /// </summary>
    public class UpdateApplicationTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, so runs do not share media.
        /// </summary>
        private readonly string media = Path.Combine(Path.GetTempPath(), "apps-media-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Used to create, wait on and close the named events that the updater signals.
        /// </summary>
        private readonly DriverInterface driver = new DriverInterface();
        private readonly string package;
        /// <summary>
        /// Captured before the constructor changes the working directory, so Dispose can put it
        /// back.
        /// </summary>
        private readonly string directory = Environment.CurrentDirectory;

        public UpdateApplicationTests()
        {
            // The updater runs from the root, where the relative ALNEREX_DRV2 starts.
            Environment.CurrentDirectory = "/";
            // A package deep enough on the media that the list shows only the end of its path.
            package = Path.Combine(media, "a-folder-with-a-long-name", "another-folder", "system.3060");
            // Creates both nested folders so that File.Create below can succeed.
            Directory.CreateDirectory(Path.GetDirectoryName(package));
            using (FileStream file = File.Create(package))
            {
                // This record is 50 header bytes plus 300000 data bytes and ends at offset 300050.
                // The next header is 40 bytes and runs to 300090. The truncation cases in the
                // first test rely on these offsets.
                Record(file, "APPLICATION", @"\ALNEREX_DRV2\AppsUpd.exe", new byte[300000]);
                Record(file, "BITMAP", @"\ALNEREX_DRV1\AppsUpd.bmp", Encoding.ASCII.GetBytes("bitmap"));
                // The first test asserts that this record's destination file is not created, while
                // the other two records are written.
                Record(file, "CONFIG", @"\ALNEREX_DRV1\AppsUpd.xml", Encoding.ASCII.GetBytes("<config/>"));
            }
            // The second list entry: a folder whose AppsSub subfolder the second test expects to
            // find copied into \ALNEREX_DRV2.
            Directory.CreateDirectory(Path.Combine(media, "M3060 Update", "AppsSub"));
            File.WriteAllText(Path.Combine(media, "M3060 Update", "AppsSub", "a.txt"), "folder");
            // Points the updater at the temporary media; the list entries asserted in the first
            // test lie under this folder.
            Environment.SetEnvironmentVariable("M3060_MEDIA", media);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = directory;
            Environment.SetEnvironmentVariable("M3060_MEDIA", null);
            // The recursive delete removes the package and the update folder together.
            Directory.Delete(media, true);
            // These are the files that the updates and the compiled exit-waiting program write
            // under the root drives.
            File.Delete("/ALNEREX_DRV2/AppsUpd.exe");
            File.Delete("/ALNEREX_DRV2/AppsWeigh.exe");
            File.Delete("/ALNEREX_DRV1/AppsUpd.bmp");
            // Only the folder-copy test creates this folder, hence the existence check before the
            // recursive delete.
            if (Directory.Exists("/ALNEREX_DRV2/AppsSub"))
            {
                Directory.Delete("/ALNEREX_DRV2/AppsSub", true);
            }
        }

        // A record: CR LF [TYPE;destination;size] CR LF, then the bytes.
        private static void Record(Stream file, string type, string destination, byte[] data)
        {
            // Example: type BITMAP, destination \ALNEREX_DRV1\AppsUpd.bmp and 6 data bytes give
            // "\r\n[BITMAP;\ALNEREX_DRV1\AppsUpd.bmp;6]\r\n". That header is 40 ASCII bytes, and
            // the six bytes of "bitmap" follow it.
            byte[] header = Encoding.ASCII.GetBytes("\r\n[" + type + ";" + destination + ";" + data.Length + "]\r\n");
            file.Write(header, 0, header.Length);
            file.Write(data, 0, data.Length);
        }

        private static frmSelectUpdate ShowUpdater()
        {
            frmSelectUpdate form = new frmSelectUpdate();
            // Show, then one DoEvents, lets the form handle its load and paint messages before the
            // test inspects it.
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static void Key(frmSelectUpdate form, Keys key)
        {
            // Calls the form's KeyUp handler directly with the key, so the test needs no focus and
            // no real keyboard.
            StartupApplicationTests.Call(form, "frmSelectUpdate_KeyUp", form, new KeyEventArgs(key));
        }

        private static string Text(frmSelectUpdate form, string label)
        {
            return StartupApplicationTests.Field<Label>(form, label).Text;
        }

        // Runs the form's timers until the update has finished (the progress timer stops itself).
        private static void PumpUntilDone(frmSelectUpdate form)
        {
            // The loop ends when the form stops this timer or after 15 s. No message loop runs on
            // this thread, so the DoEvents call every 20 ms is what lets the form's timers tick.
            Timer progress = StartupApplicationTests.Field<Timer>(form, "tmrProgressTimer");
            Stopwatch watch = Stopwatch.StartNew();
            while (progress.Enabled && watch.ElapsedMilliseconds < 15000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // If 15 s passed with the timer still running, the test fails here instead of reading
            // half-finished labels.
            Assert.False(progress.Enabled, "the update did not finish");
        }

        // Applies the first package on the list, which must end in a read error; returns the files count.
        private static string UpdateWithReadError()
        {
            frmSelectUpdate form = ShowUpdater();
            Key(form, Keys.Enter);
            PumpUntilDone(form);
            // Every caller expects this status, so the returned count text is what tells the three
            // broken packages apart.
            Assert.Equal("Error During Read and/or Write", Text(form, "lblUpdateStatus"));
            string count = Text(form, "lblCurrentOperation");
            form.Dispose();
            return count;
        }

        // The weighing program's stand-in: on EXIT_APPLICATION it takes 1.5 s to close.
        private static Process StartWeighingProgram()
        {
            // A unique marker file that the compiled program creates once it has subscribed to the
            // exit notification, so the test knows it is ready to be told to exit.
            string ready = Path.Combine(Path.GetTempPath(), "apps-weigh-" + Guid.NewGuid().ToString("N"));
            string library = typeof(Notification).Assembly.Location, stubs = typeof(DriverInterface).Assembly.Location;
            // The compiled program subscribes to RequestApplicationExitEvent, writes the marker
            // and waits up to 20 s for the notification. If the notification comes, it sleeps 1.5
            // s before ending, so a HasExited check made too early fails.
            StartupApplicationTests.BuildExe("/ALNEREX_DRV2/AppsWeigh.exe",
                "class W { static void Main() { var exit = new System.Threading.ManualResetEvent(false);" +
                " var notify = new M3060.Notification(); notify.RequestApplicationExitEvent += delegate { exit.Set(); };" +
                " System.IO.File.WriteAllText(@\"" + ready + "\", \"\");" +
                " if (exit.WaitOne(20000)) System.Threading.Thread.Sleep(1500); } }", library, stubs);
            ProcessStartInfo info = new ProcessStartInfo("mono", "/ALNEREX_DRV2/AppsWeigh.exe") { UseShellExecute = false };
            // MONO_PATH lists the folders of the Notification and driver assemblies, separated by
            // a colon, so the compiled program can load both from outside its own folder.
            info.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(library) + ":" + Path.GetDirectoryName(stubs);
            Process weigh = Process.Start(info);
            // Polls for the marker up to 100 times at 100 ms intervals, about 10 s in all.
            for (int i = 0; i < 100 && !File.Exists(ready); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            File.Delete(ready);
            return weigh;
        }

        [Fact]
        public void EnterHasTheWeighingProgramExitThenAppliesThePackageAndOkPullsPower()
        {
            Process weigh = StartWeighingProgram();
            // Created before the update so the test can poll it later. A zero-timeout wait returns
            // 0 once the event is set and 258 while it is not; these are the Win32
            // WaitForSingleObject values.
            IntPtr pullPower = driver.ALNEREX_CreateEvent("PULL_POWER");
            try
            {
                frmSelectUpdate form = ShowUpdater();
                ListBox2 list = StartupApplicationTests.Field<ListBox2>(form, "lstUpdateFiles");
                // The package comes first and the folder second, and the folder test relies on
                // this order.
                Assert.Equal(2, list.Items.Count);
                // The list shows the last 48 characters of the path. The 52-character part after
                // the media folder loses its first four, leaving
                // "lder-with-a-long-name/another-folder/system.3060".
                Assert.Equal(package.Substring(package.Length - 48), list.Items[0].Text);
                Assert.Equal(Path.Combine(media, "M3060 Update"), list.Items[1].Text);

                Key(form, Keys.Enter);
                // The weighing program sleeps 1.5 s after the exit request, so this holds only if
                // the Enter handler waits for that process to end before returning.
                Assert.True(weigh.HasExited, "the update did not wait for the weighing program");
                Assert.Equal("Updating System... Do Not Remove Media", Text(form, "lblUpdateStatus"));
                PumpUntilDone(form);

                // All 300000 bytes of the APPLICATION record reach \ALNEREX_DRV2.
                Assert.Equal(300000, new FileInfo("/ALNEREX_DRV2/AppsUpd.exe").Length);
                Assert.Equal("bitmap", File.ReadAllText("/ALNEREX_DRV1/AppsUpd.bmp"));
                Assert.False(File.Exists("/ALNEREX_DRV1/AppsUpd.xml"));
                // With the CONFIG file absent, the count reads 2 of 3 and the status shows the
                // bootloader warning rather than the success text.
                Assert.Equal("Warning... Bootloader update cannot be completed through USB or Compact Flash", Text(form, "lblUpdateStatus"));
                Assert.Equal("2 of 3 Files Successfully Updated", Text(form, "lblCurrentOperation"));

                // A second Enter after the update closes the form and sets PULL_POWER, which the
                // zero-timeout wait reports as 0.
                Key(form, Keys.Enter);
                Assert.True(form.IsDisposed);
                Assert.Equal(0L, Convert.ToInt64(driver.ALNEREX_WaitForSingleObject(pullPower, 0)));

                // A package cut short inside its second header, then inside its first file's bytes,
                // then one whose size is not a number: each ends in a read error.
                using (FileStream file = File.Open(package, FileMode.Open)) { file.SetLength(300070); }
                // 300070 lies 20 bytes into the 40-byte second header, which spans 300050 to
                // 300090. One of the two records counted succeeds.
                Assert.Equal("1 of 2 Files Successfully Updated", UpdateWithReadError());
                // 200000 cuts the file inside the application's bytes, which end at 300050, so
                // only one record is counted and none succeeds.
                using (FileStream file = File.Open(package, FileMode.Open)) { file.SetLength(200000); }
                Assert.Equal("0 of 1 Files Successfully Updated", UpdateWithReadError());
                // The size field "six" is not a number, so this package ends with no file counted
                // at all.
                File.WriteAllText(package, "\r\n[BITMAP;\\ALNEREX_DRV1\\AppsUpd.bmp;six]\r\nbitmap");
                Assert.Equal("0 of 0 Files Successfully Updated", UpdateWithReadError());
            }
            finally
            {
                // Runs even when an assert fails, so the event handle is closed and the compiled
                // program does not outlive the test.
                driver.ALNEREX_CloseHandle(pullPower);
                if (!weigh.HasExited)
                {
                    weigh.Kill();
                }
                weigh.Dispose();
            }
        }

        [Fact]
        public void TheUpdateFolderIsCopiedIntoTheProgramDrive()
        {
            frmSelectUpdate form = ShowUpdater();
            // Moves the selection from the package to the second entry, the update folder.
            StartupApplicationTests.Call(form, "HandleDown");
            Key(form, Keys.Enter);
            PumpUntilDone(form);

            Assert.Equal("folder", File.ReadAllText("/ALNEREX_DRV2/AppsSub/a.txt"));
            // A folder copy counts as one file, and unlike the package it ends with the success
            // status and a full progress bar.
            Assert.Equal("Update Completed Successfully", Text(form, "lblUpdateStatus"));
            Assert.Equal("1 of 1 Files Successfully Updated", Text(form, "lblCurrentOperation"));
            ProgressBar bar = StartupApplicationTests.Field<ProgressBar>(form, "pbUpdateProgress");
            Assert.Equal(bar.Maximum, bar.Value);
            form.Dispose();
        }

        [Fact]
        public void EscLeavesWithoutUpdating()
        {
            // Opened before Esc so it can be checked afterwards; 258 below means nothing set it.
            IntPtr exitRequest = driver.ALNEREX_CreateEvent("EXIT_APPLICATION");
            frmSelectUpdate form = ShowUpdater();
            Key(form, Keys.Escape);

            Assert.True(form.IsDisposed);
            Assert.False(File.Exists("/ALNEREX_DRV2/AppsUpd.exe"));
            Assert.Equal(258L, Convert.ToInt64(driver.ALNEREX_WaitForSingleObject(exitRequest, 0)));
            driver.ALNEREX_CloseHandle(exitRequest);
        }

        [Fact]
        public void MediaWithNothingToUpdateClosesTheUpdaterAtOnce()
        {
            // After this the media holds only a file that is neither a package nor the update
            // folder.
            Directory.Delete(media, true);
            Directory.CreateDirectory(media);
            File.WriteAllText(Path.Combine(media, "notes.txt"), "not an update");

            frmSelectUpdate form = null;
            Exception error = null;
            // The form runs its own message loop on a separate thread. If it closes itself,
            // Application.Run returns and the thread ends, which Join observes. Any exception from
            // the constructor or the loop is kept for the assert.
            System.Threading.Thread run = new System.Threading.Thread(() =>
            {
                try { form = new frmSelectUpdate(); Application.Run(form); } catch (Exception e) { error = e; }
            }) { IsBackground = true };
            run.Start();
            Assert.True(run.Join(10000), "the updater stayed open");
            Assert.Null(error);
            Assert.True(form.IsDisposed);
        }
    }
}
