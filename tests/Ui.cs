using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace 串口测试.Tests
{
    /// <summary>
    /// Mono's Windows Forms has one UI thread: every test runs its forms on this one thread.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            // The program reads its data files beside its exe; under the test host that is here.
            NewFolder1.StaticClass.AppPath = AppDomain.CurrentDomain.BaseDirectory;
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Lets the message loop run (timers, activation) for the given time.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs a handler and answers the modal windows it opens: a message box is closed and its
        /// text returned; a file dialog is given the next of the file names and accepted.
        /// </summary>
        public static List<string> Answer(Action action, params string[] files)
        {
            List<string> messages = new List<string>();
            Queue<string> names = new Queue<string>(files);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    string type = form.GetType().Name;
                    if (type == "MessageBoxForm")
                    {
                        messages.Add((string)Get(form, "msgbox_text"));
                        form.Close();
                    }
                    else if (type == "DialogForm")
                    {
                        object dialog = Get(form, "owner");
                        ((ComboBox)Get(dialog, "fileNameComboBox")).Text = names.Dequeue();
                        dialog.GetType().BaseType.GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(dialog, new object[] { null, EventArgs.Empty });
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return messages;
        }

        /// <summary>
        /// The main window as the program starts it, its serial port set to the drive stand-in as a
        /// user types it; closed when the test's work ends.
        /// </summary>
        public static void WithMain(Action<Main> test)
        {
            Run(() =>
            {
                Main main = new Main();
                try
                {
                    main.Show();
                    Get<ToolStripComboBox>(main, "串口ToolStripComboBox").Text = Environment.GetEnvironmentVariable("DRIVE_PORT");
                    test(main);
                }
                finally
                {
                    main.Close();
                    Pump(50);
                }
            });
        }

        /// <summary>
        /// Opens a window through Main's menu.
        /// </summary>
        public static T Open<T>(Main main, string menuItem) where T : Form
        {
            Click(main, menuItem);
            Pump(100);
            return (T)main.ActiveMdiChild;
        }

        public static void Click(object owner, string item)
        {
            object control = Get(owner, item);
            if (control is Button) ((Button)control).PerformClick();
            else ((ToolStripItem)control).PerformClick();
        }

        public static string Status(Main main)
        {
            return Get<ToolStripStatusLabel>(main, "toolStripStatusLabel1").Text;
        }

        /// <summary>
        /// Types a value into a cell, as a user does after F2.
        /// </summary>
        public static void Edit(DataGridView grid, int row, int column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        /// <summary>
        /// A click on a column's header, as a user sorts a grid by it.
        /// </summary>
        public static void ClickHeader(DataGridView grid, int column)
        {
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
                new object[] { new DataGridViewCellMouseEventArgs(column, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
        }

        /// <summary>
        /// The drive stand-in's registers, written or read by the test itself.
        /// </summary>
        public static void WriteRegisters(ushort start, params ushort[] values)
        {
            Drive(mb => mb.SendFc16(1, start, (ushort)values.Length, values));
        }

        public static ushort[] ReadRegisters(ushort start, ushort count)
        {
            ushort[] values = new ushort[count];
            Drive(mb => mb.SendFc3(1, 3, start, count, ref values));
            return values;
        }

        public static modbus OpenDrive()
        {
            modbus mb = new modbus();
            Assert.True(mb.Open(Environment.GetEnvironmentVariable("DRIVE_PORT"), 9600, 8, System.IO.Ports.Parity.Even, System.IO.Ports.StopBits.One), mb.modbusStatus);
            return mb;
        }

        static void Drive(Func<modbus, bool> call)
        {
            modbus mb = OpenDrive();
            try { Assert.True(call(mb), mb.modbusStatus); }
            finally { mb.Close(); }
        }

        /// <summary>
        /// A field of the form (its controls are private, as the designer makes them).
        /// </summary>
        public static object Get(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)Get(owner, name);
        }
    }
}
