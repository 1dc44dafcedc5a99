using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// The start-up picker (005): it lists the programs under \ALNEREX_DRV2 and explorer.exe, and
    /// launches the chosen one under Mono, or the saved one without showing itself.
    /// </summary>
    public class StartupApplicationTests : IDisposable
    {
        private readonly string marker = Path.Combine(Path.GetTempPath(), "apps-ran-" + Guid.NewGuid().ToString("N"));
        private readonly string directory = Environment.CurrentDirectory;

        public StartupApplicationTests()
        {
            // The programs run from the root, where relative paths such as ALNEREX_DRV2\x.exe start.
            Environment.CurrentDirectory = "/";
            // Two programs: one at the top of the drive, one in a folder. Each notes its name when run.
            BuildExe("/ALNEREX_DRV2/AppsOne.exe", RunNote("AppsOne"));
            Directory.CreateDirectory("/ALNEREX_DRV2/AppsSub");
            BuildExe("/ALNEREX_DRV2/AppsSub/AppsTwo.exe", RunNote("AppsTwo"));
            File.Delete("/ALNEREX_DRV1/startup.dat");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = directory;
            File.Delete("/ALNEREX_DRV2/AppsOne.exe");
            Directory.Delete("/ALNEREX_DRV2/AppsSub", true);
            File.Delete("/ALNEREX_DRV1/startup.dat");
            File.Delete(marker);
        }

        /// <summary>Builds a managed program at path from C# source.</summary>
        internal static void BuildExe(string path, string source, params string[] references)
        {
            CompilerParameters parameters = new CompilerParameters(references) { GenerateExecutable = true, OutputAssembly = path };
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            Assert.False(results.Errors.HasErrors, results.Errors.Count > 0 ? results.Errors[0].ToString() : "");
        }

        private string RunNote(string name)
        {
            return "class P { static void Main() { System.IO.File.AppendAllText(@\"" + marker + "\", \"" + name + "\\n\"); } }";
        }

        // Waits until the launched programs have noted themselves.
        private string WaitForRuns(int count)
        {
            for (int i = 0; i < 100; i++)
            {
                if (File.Exists(marker) && File.ReadAllLines(marker).Length >= count)
                {
                    break;
                }
                Thread.Sleep(100);
            }
            return File.Exists(marker) ? File.ReadAllText(marker) : "";
        }

        internal static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        internal static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static Startup_Application.frmSelectUpdate ShowPicker(out ListBox2 list)
        {
            Startup_Application.frmSelectUpdate form = new Startup_Application.frmSelectUpdate();
            form.Show();
            Application.DoEvents();
            list = Field<ListBox2>(form, "lstUpdateFiles");
            return form;
        }

        private static void Press(Startup_Application.frmSelectUpdate form, string key)
        {
            Call(form, "pb" + key + "_MouseUp", form, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        // Runs Program.Main, which must return at once rather than show the picker.
        private static void StartWithoutPicker()
        {
            Exception error = null;
            Thread start = new Thread(() =>
            {
                try { typeof(Startup_Application.frmSelectUpdate).Assembly.EntryPoint.Invoke(null, null); } catch (Exception e) { error = e; }
            }) { IsBackground = true };
            start.Start();
            Assert.True(start.Join(10000), "the picker was shown");
            Assert.Null(error);
        }

        [Fact]
        public void PickerListsProgramsAndUpDownEnterLaunchTheChosenOne()
        {
            ListBox2 list;
            Startup_Application.frmSelectUpdate form = ShowPicker(out list);
            int last = list.Items.Count - 1;
            Assert.Equal("explorer.exe", list.Items[last].Text);
            int one = Array.FindIndex(form.FileList, f => f.EndsWith("AppsOne.exe"));
            int two = Array.FindIndex(form.FileList, f => f.EndsWith("AppsSub/AppsTwo.exe") || f.EndsWith("AppsSub\\AppsTwo.exe"));
            Assert.True(one >= 0 && two >= 0);

            // Up from the first item wraps to the last, Down from the last wraps to the first.
            Press(form, "Up");
            Assert.Equal(last, list.SelectedIndex);
            Press(form, "Down");
            Assert.Equal(0, list.SelectedIndex);
            while (list.SelectedIndex != two)
            {
                Press(form, "Down");
            }

            Call(form, "frmSelectUpdate_KeyUp", form, new KeyEventArgs(Keys.Enter));

            Assert.Equal("AppsTwo\n", WaitForRuns(1));
            Assert.True(form.IsDisposed);
            Assert.False(File.Exists("/ALNEREX_DRV1/startup.dat"));
        }

        [Fact]
        public void TickedBoxMakesTheNextStartLaunchTheProgramWithoutThePicker()
        {
            ListBox2 list;
            Startup_Application.frmSelectUpdate form = ShowPicker(out list);
            list.SelectedIndex = Array.FindIndex(form.FileList, f => f.EndsWith("AppsOne.exe"));
            Field<CheckBox>(form, "ckbShowForm").Checked = true;
            Press(form, "Enter");
            Assert.Equal("AppsOne\n", WaitForRuns(1));

            // The next start reads the picker's line; then the menus' form of the line.
            StartWithoutPicker();
            Assert.Equal("AppsOne\nAppsOne\n", WaitForRuns(2));

            File.WriteAllText("/ALNEREX_DRV1/startup.dat", "ALNEREX_DRV2\\AppsSub\\AppsTwo.exe\r\n");
            StartWithoutPicker();

            Assert.Equal("AppsOne\nAppsOne\nAppsTwo\n", WaitForRuns(3));
        }
    }
}
