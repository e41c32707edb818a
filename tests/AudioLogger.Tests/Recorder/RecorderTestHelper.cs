using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AudioLogger.Recorder;
using AudioLogger.Recorder.Setting;
using ComponentFactory.Krypton.Toolkit;
using DaldaRa;

namespace AudioLogger.Tests.Recorder
{
    /// <summary>
    /// Starts the recorder program in this process as Program.Main does, and drives its modal
    /// dialogs from a timer running inside their message loops.
    /// </summary>
    internal static class RecorderTestHelper
    {
        private const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>
        /// Runs Program.Main as a fresh start (settings read again from the file, a new recorder
        /// builder), calls whileShown once the main window is up, then closes it.
        /// </summary>
        public static void RunProgram(Action<Main> whileShown)
        {
            var builder = (RecorderBuilder)typeof(RecorderBuilder).GetField("_instance", Static).GetValue(null);
            if (builder != null)
            {
                builder.DisposeAllRecorders();
                StopTimer((FreespaceManager)typeof(RecorderBuilder).GetField("_freeSpaceManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder));
            }
            // As in a new process: no builder listens to settings updates or reads the settings
            // from its free-space timer any more; Main reads them first and makes the next builder.
            typeof(Setting).GetField("SettingsUpdated", Static).SetValue(null, null);
            typeof(Setting).GetField("current", Static).SetValue(null, null);
            typeof(RecorderBuilder).GetField("_instance", Static).SetValue(null, null);
            typeof(ApplicationStartup).GetField("instance", Static).SetValue(null, null);
            // The single-instance channel is tried by its own test, between two processes.
            ApplicationStartup.Instance.IsSingleInstanceApplication = false;

            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            Exception failure = null;
            var shown = false;
            var script = new UiScript(() =>
            {
                var main = Application.OpenForms.OfType<Main>().FirstOrDefault(f => f.Visible);
                if (main == null)
                    return false;
                shown = true;
                try
                {
                    whileShown(main);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                main.Close();
                return true;
            });
            try
            {
                typeof(Main).Assembly.GetType("AudioLogger.Recorder.Program").GetMethod("Main", Static).Invoke(null, null);
            }
            finally
            {
                script.Dispose();
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
            if (script.Failure != null)
                throw script.Failure;
            if (failure != null)
                throw new Exception("Check failed while the main window was shown", failure);
            if (!shown)
                throw new Exception("The program ended before its main window was shown");
        }

        /// <summary>Stops a free-space manager's timer, which the program ends with its process.</summary>
        public static void StopTimer(FreespaceManager manager)
        {
            ((System.Threading.Timer)typeof(FreespaceManager).GetField("_timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager)).Dispose();
        }

        /// <summary>Writes the given settings file content as the next start finds it.</summary>
        public static void SaveSettings(Action<Setting> change)
        {
            typeof(Setting).GetField("current", Static).SetValue(null, null);
            if (File.Exists(Setting.SettingFilePath))
                File.Delete(Setting.SettingFilePath);
            change(Setting.Current);
            Setting.Save();
        }

        public static RecorderSetting NewRecorder(string name)
        {
            var rec = RecorderSetting.Create();
            rec.Name = name;
            rec.FileName = name;
            rec.RecordChannel = DirectSoundRecorder.GetInputChannels(true).First();
            rec.WavDestinationDirectory = NewFolder();
            return rec;
        }

        public static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "RecorderTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static RecorderUI[] Panels(Main main)
        {
            Application.DoEvents();
            return main.Controls.Find("pnlRecorders", true)[0].Controls.OfType<RecorderUI>().ToArray();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        /// <summary>
        /// Waits for a message box, keeps its text in messages and closes it.
        /// </summary>
        public static Func<bool> CloseMessageBox(List<string> messages)
        {
            return () =>
            {
                var box = OpenForm<KryptonMessageBox>();
                if (box == null)
                    return false;
                messages.Add(box.Message);
                box.Close();
                return true;
            };
        }

        /// <summary>
        /// Steps run in turn on a UI timer (so also inside modal dialogs); a step returning false
        /// is tried again on the next tick. On a failure, or after 30 s, the open windows are closed and
        /// the script fails.
        /// </summary>
        public class UiScript : IDisposable
        {
            private readonly Queue<Func<bool>> _steps;
            private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 150 };
            private DateTime _deadline = DateTime.Now.AddSeconds(30);

            public UiScript(params Func<bool>[] steps)
            {
                // As under Application.Run: work done in the background (BackgroundWorker) reports back
                // on this thread, not on the pool thread the test runner's own context would use.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                _steps = new Queue<Func<bool>>(steps);
                _timer.Tick += Tick;
                _timer.Start();
                // An exception in a window's event fails the script instead of waiting in Mono's exception dialog.
                Application.ThreadException += Failed;
            }

            public Exception Failure { get; private set; }

            private void Tick(object sender, EventArgs e)
            {
                _timer.Stop();
                try
                {
                    if (Failure == null && DateTime.Now > _deadline)
                        throw new TimeoutException(_steps.Count == 0 ? "The window stayed open after the UI script" : "UI script timed out with " + _steps.Count + " step(s) left");
                    if (_steps.Count > 0 && _steps.Peek()())
                    {
                        _steps.Dequeue();
                        if (_steps.Count == 0)
                            _deadline = DateTime.Now.AddSeconds(30);
                    }
                }
                catch (Exception ex)
                {
                    Failed(this, new ThreadExceptionEventArgs(ex));
                }
                _timer.Start();
            }

            private void Failed(object sender, ThreadExceptionEventArgs e)
            {
                Failure = Failure ?? e.Exception;
                // The windows are closed innermost first, one a tick.
                _steps.Clear();
                _steps.Enqueue(() => !AudioLogger.Tests.Client.ClientTests.CloseInnermost());
            }

            public void Dispose()
            {
                Application.ThreadException -= Failed;
                _timer.Dispose();
            }
        }
    }
}
