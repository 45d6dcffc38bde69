using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DVRConfig.Tests
{
    /// <summary>Reads a form's private fields and pumps its messages, as a user's clicks would.</summary>
    static class FormDriver
    {
        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static void Call(object form, string name, params object[] args)
        {
            form.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Pumps messages until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>Starts the program and connects it to the recorder as the LAN window does (Add, Connect); waits until the load has finished.</summary>
        public static Form1 ConnectedForm(StandInRecorder recorder)
        {
            Form1 form = new Form1();
            form.Show();
            Pump(300);
            ConnectionManager connections = Get<ConnectionManager>(form, "conManager");
            connections.Add(recorder.Address);
            connections.Connect(recorder.Address);
            Assert.True(WaitFor(() => Device(form) != null, 15000));
            Assert.True(WaitFor(() => !Get<bool>(form, "NoChangeUpdate"), 5000), "The recorder's configuration did not finish loading");
            Pump(300);
            return form;
        }

        /// <summary>The recorder selected in the device list, as Form1.GetSelectedDevice finds it.</summary>
        public static DVRConnection Device(Form1 form)
        {
            object[] args = { null };
            typeof(Form1).GetMethod("GetSelectedDevice", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
            return (DVRConnection)args[0];
        }

        /// <summary>Brings a tab to the front, as the user does before using its controls.</summary>
        public static void ShowTab(Form1 form, string tab)
        {
            Get<TabControl>(form, "tabControl1").SelectedTab = Get<TabPage>(form, tab);
            Pump(100);
        }

        public static bool IsMessageBox(Form f)
        {
            return f.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Runs act on the next window that match finds open (a modal dialog the program waits in).</summary>
        public static Timer WhenShown(Func<Form, bool> match, Action<Form> act)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (found != null)
                {
                    timer.Dispose();
                    act(found);
                }
            };
            timer.Start();
            return timer;
        }

        public static void Press(Form f, string button)
        {
            f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        /// <summary>Types path as the file name in the next Open or Save dialog and presses its button (Open or Save).</summary>
        public static Timer ChooseFile(string path, string button)
        {
            return WhenShown(f => f.GetType().Name == "DialogForm", f =>
            {
                // Mono's file dialog: the file name box is the plain drop-down combo box.
                f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Press(f, button);
            });
        }
    }
}
