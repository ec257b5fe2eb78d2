using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LandeTor.BankId;
using Xunit;

// The tests share the thread culture and the forms of Windows Forms.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LandeTor.Tests
{
    /// <summary>
    /// A TaldatoBgLink as a host joins it: Init with a log file in a new folder, where the
    /// stand-in finds its store ("store", from App.config), a copy of the example's.
    /// </summary>
    sealed class Session
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "bglink-" + Guid.NewGuid().ToString("N"));
        public readonly TaldatoBgLink BgLink = new TaldatoBgLink();

        public Session(bool withStore = true)
        {
            Directory.CreateDirectory(Folder);
            if (withStore)
            {
                string example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BgLinkStore");
                foreach (string file in Directory.GetFiles(example, "*", SearchOption.AllDirectories))
                {
                    string copy = Path.Combine(Store, file.Substring(example.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    System.IO.File.Copy(file, copy);
                }
            }
            BgLink.Init("Tests", Path.Combine(Folder, "bglink.log"));
        }

        public string Store
        {
            get { return Path.Combine(Folder, "store"); }
        }

        public IResultInfo Result
        {
            get { return BgLink.ResultInfo; }
        }

        public string Write(string name, string content)
        {
            string path = Path.Combine(Folder, name);
            System.IO.File.WriteAllText(path, content);
            return path;
        }

        /// <summary>Logs on with BankID on this computer, the type dialog's default.</summary>
        public void LogOn()
        {
            OnDialog<BankIdTypeDialog>(dialog => Click(dialog, "btnNext"));
            BgLink.Logon();
            BgLink.WaitForLogonToComplete();
        }

        public string Upload(int signers)
        {
            BgLink.UploadFile(Write("pay" + signers + ".txt", "PAY"), "1234567", signers, "LB", false, false);
            return BgLink.WaitForUploadFileToComplete();
        }

        /// <summary>
        /// Acts on the first visible form of type T, from a timer: its ticks come in a modal
        /// dialog's message loop and in the Application.DoEvents of the status events alike.
        /// </summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    act(form);
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string name)
        {
            Find<Button>(parent, name).PerformClick();
        }
    }
}
