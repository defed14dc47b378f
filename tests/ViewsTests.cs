/*
 * Tests the contact, call and history views with contacts supplied by Source, a data-source plugin
 * defined here and loaded from a copy of this test assembly in the Plugins folder. Source keeps
 * its contacts and the last action it ran in static fields, so every constructor clears them, and
 * the static helpers Person, LoadContacts, SaveCall and Pump are shared with StartTests. Calls are
 * saved through NHibernate and read back by the History window; modal dialogs are answered from a
 * timer that keeps firing while they block. The last test covers sorting in SortableBindingList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NHibernate.Context;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util.Factories;
using RalneRo.Data.Dao;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using RalneRo.UI.Views;
using RalneRo.UI.Views.Controls.Notifications;
using RalneRo.UI.Views.Controls.Viewport;
using RalneRo.Util;
using WBSync.UI;
using Xunit;
using ListBox = RalneRo.UI.Views.Controls.Viewport.ListBox;

namespace RalneRo.Tests
{
    public class ViewsTests : IDisposable
    {
        // The test assembly, copied into Plugins, is the data-source plugin PluginManager loads.
        private static readonly string PluginCopy = Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "Plugins", "Plugin.ViewsTests.dll");

        [PluginAttributes("viewssource", "Views source", "0.9")]
        public class Source : DataSourcePlugin
        {
            /// <summary>
            /// Shared by every Source instance, including the one PluginManager creates;
            /// LoadCachedContacts hands back this set itself.
            /// </summary>
            public static ISet<IContact> Contacts = new HashSet<IContact>();
            /// <summary>
            /// Records the last menu command or item opened, so a test can tell which action ran.
            /// </summary>
            public static string Ran;
            public override void Initialize() { }
            public override void SaveSettings() { }
            public override void ReloadSettings() { }
            public override void Dispose() { }
            public override Control GetSettingsForm() { return null; }
            public override ISet<IContact> LoadCachedContacts() { return Contacts; }
            public override MenuCommand[] GetMenuCommands(IContact contact)
            {
                // The lambda captures the contact, so the recorded text names the contact this
                // menu was built for.
                return new[] { new MenuCommand("Show in source", () => Ran = "menu " + contact.Name) };
            }
        }

        private class Note : ContactItem
        {
            public Note(string value) : base(value, FlagTypes.None) { }
            public override string Action { get { return "Note"; } }
            public override float Sort { get { return 9; } }
            /// <summary>
            /// Records the item's value so a test can tell this item was opened.
            /// </summary>
            public override void Open() { Source.Ran = "open " + Value; }
        }

        private class Row
        {
            public string Name { get; set; }
        }

        public ViewsTests()
        {
            TestEnvironment.Reset();
            // Copied before LoadContacts calls PluginManager.Initialize, so the plugin is there to
            // load; overwrite is allowed in case a copy was left behind.
            File.Copy(typeof(ViewsTests).Assembly.Location, PluginCopy, true);
            Source.Contacts.Clear();
            Source.Ran = null;
        }

        public void Dispose()
        {
            TestEnvironment.Reset();
            File.Delete(PluginCopy);
        }

        internal static IPersonContact Person(string name, string number)
        {
            var person = ContactFactory.CreatePersonContact(new Source(), name);
            person.Name = name;
            person.Title = "Sales";
            person.Company = "Acme";
            // The title and company set above fill the second and third lines of a CallView.
            person.Items.Add(new Phone(number, ContactItem.FlagTypes.Work));
            return person;
        }

        internal static void LoadContacts(params IContact[] contacts)
        {
            // Adds to the static set, then restarts the plugin manager with only Source enabled,
            // so the contacts arrive through the normal plugin path.
            Source.Contacts.UnionWith(contacts);
            Settings.Instance.DataSourcePlugins = "viewssource;";
            PluginManager.Instance.Initialize();
        }

        internal static void SaveCall(string number, CallType type, DateTime started)
        {
            var call = new Call { Number = number, Type = type, Started = started };
            using (var session = SessionUtil.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                // Binding the session as current lets CallDao find it without being handed it; the
                // transaction commits before the session is disposed.
                CurrentSessionContext.Bind(session);
                new CallDao().MakePersistent(call);
                transaction.Commit();
            }
        }

        internal static void Pump(Func<bool> done)
        {
            // Waits at most ten seconds and returns quietly on timeout, so callers must check the
            // condition themselves afterwards.
            var end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants and requires exactly one match.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static string[] Numbers(History history)
        {
            return Find<DataGridView>(history, "uxData").Rows.Cast<DataGridViewRow>()
                .Select(r => ((HistoryEntryViewModel)r.DataBoundItem).Number).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Exports through the window's menu: the save dialog takes its proposed name in a new
        /// folder, the question to open the file is answered No.
        /// </summary>
        private static string[] Export(History history)
        {
            // A new folder for each export, so the only file in it is the exported one.
            var folder = Path.Combine(TestEnvironment.Folder, "export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A WinForms timer ticks on the UI thread and so keeps firing inside the message loops
            // of the modal save dialog and message box.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        // Setting DialogResult on a modal form ends its loop; here it declines
                        // opening the file.
                        form.DialogResult = DialogResult.No;
                        continue;
                    }
                    // The file name box is the combo box already holding a .csv name; the folder
                    // is put in front of it before Save is clicked.
                    var name = form.Controls.OfType<ComboBox>().First(c => c.Text.EndsWith(".csv"));
                    name.Text = Path.Combine(folder, name.Text);
                    form.Controls.OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
                }
            };
            timer.Start();
            // Disposing stops the timer once the click, and every modal loop it opened, has
            // returned.
            using (timer)
            {
                Find<DataGridView>(history, "uxData").ContextMenuStrip.Items.Cast<ToolStripItem>()
                    .Single(i => i.Name == "ExportToFileMenuButton").PerformClick();
            }
            // Single fails if the export wrote no file or more than one.
            return File.ReadAllLines(Directory.GetFiles(folder).Single());
        }

        [Fact]
        public void HistoryListsTheCallsOfADayAndTypeAndExportsThem()
        {
            SaveCall("0701111111", CallType.Incoming, DateTime.Today.AddHours(9));
            SaveCall("0702222222", CallType.Missed, DateTime.Today.AddHours(10));
            // The window opens on today's calls of every type, so this call from yesterday stays
            // hidden until the dates are moved.
            SaveCall("0703333333", CallType.Missed, DateTime.Today.AddDays(-1).AddHours(9));
            using (var history = new History())
            {
                history.Show();
                Assert.Equal(new[] { "0701111111", "0702222222" }, Numbers(history));

                Find<RadioButton>(history, "uxTypeMissed").Checked = true;
                Assert.Equal(new[] { "0702222222" }, Numbers(history));

                // Moving both dates to yesterday leaves only that day's missed call, since the
                // missed filter is still on.
                history.DateFrom = history.DateTo = DateTime.Today.AddDays(-1);
                Assert.Equal(new[] { "0703333333" }, Numbers(history));

                var lines = Export(history);
                Assert.Equal("Type;Company;Name;Number;Date;Started;Length;", lines[0]);
                Assert.StartsWith("Missed;;;0703333333;", lines[1]);
                // The export ends with an empty line after its single row.
                Assert.Equal("", lines[2]);
            }
        }

        [Fact]
        public void HistoryExportNamesEachCallsType()
        {
            SaveCall("0701111111", CallType.Incoming, DateTime.Today.AddHours(9));
            SaveCall("0702222222", CallType.Outgoing, DateTime.Today.AddHours(10));
            SaveCall("0703333333", CallType.Missed, DateTime.Today.AddHours(11));
            SaveCall("0704444444", CallType.PickedUpByGroup, DateTime.Today.AddHours(12));
            using (var history = new History())
            {
                history.Show();
                // Skips the header and the empty last line, then orders rows by the number column
                // so the types line up with the order the calls were saved in.
                var types = Export(history).Skip(1).Where(l => l.Length > 0)
                    .Select(l => l.Split(';')).OrderBy(f => f[3]).Select(f => f[0]);
                Assert.Equal(new[] { "Incoming", "Outgoing", "Missed", "Picked up by group" }, types);
            }
        }

        [Fact]
        public void CallViewShowsTheKnownCallerAndClosesOnItsTimer()
        {
            LoadContacts(Person("Anna Berg", "0701234567"));
            // A short close delay, so the timer fires within Pump's ten-second wait.
            Settings.Instance.CallViewCloseDelay = 1;
            // Written with a dash and spaces, yet the view must find the contact saved with plain
            // digits and show the number in that plain form.
            var call = new Call { Number = "070-123 45 67", Type = CallType.Incoming, Started = DateTime.Now };
            using (var form = new Form())
            {
                var view = new CallView(call);
                form.Controls.Add(view);
                form.Show();
                Assert.Equal("Anna Berg", Find<Label>(view, "uxName").Text);
                Assert.Equal("Sales", Find<Label>(view, "uxLine1").Text);
                Assert.Equal("Acme", Find<Label>(view, "uxLine2").Text);
                Assert.Equal("0701234567", Find<Label>(view, "uxNumber").Text);

                var closed = false;
                // Both the event and the removal from the parent are checked; Pump returns as soon
                // as the flag is set.
                view.Closed += delegate { closed = true; };
                view.StartCloseTimer();
                Pump(() => closed);
                Assert.True(closed);
                Assert.Null(view.Parent);
            }
        }

        [Fact]
        public void ListBoxOpensAGroupsSubContactsAndRunsAnItem()
        {
            var anna = Person("Anna Berg", "0701234567");
            anna.Items.Add(new Note("call back"));
            var team = ContactFactory.CreateGroupContact(new Source(), "team");
            team.Name = "Team";
            team.SubContacts.Add(anna);
            LoadContacts(team);

            // Opening an item replaces Manager's current control; GoBack at the end must bring
            // back the very same sub list.
            var manager = new Manager();
            var list = new ListBox();
            list.SetItems(ContactManager.Instance.GetContactContainers());
            manager.SetControl(list);
            list.SelectedIndex = 0;
            // The group is the only top-level container, so opening it shows its sub contacts.
            list.OpenSelectedItem();

            var sub = Assert.IsType<ListBox>(manager.CurrentControl);
            Assert.Equal("Team", sub.ItemsParent.Name);
            Assert.Equal("Anna Berg", ((ContactContainer)sub.SelectedItem).Name);
            sub.GetMenu().Single(c => c.Text == "Show in source").Execute();
            Assert.Equal("menu Anna Berg", Source.Ran);

            // Return on the sub list opens the contact view; the assertion after shows that Down
            // then Return there runs the note's Open.
            sub.KeyDown(new KeyEventArgs(Keys.Return));
            var view = Assert.IsType<ContactView>(manager.CurrentControl);
            view.KeyDown(new KeyEventArgs(Keys.Down));
            view.KeyDown(new KeyEventArgs(Keys.Return));
            Assert.Equal("open call back", Source.Ran);

            manager.GoBack();
            Assert.Same(sub, manager.CurrentControl);
        }

        private class PointerListBox : ListBox
        {
            public void MoveAndClick(int x, int y)
            {
                // Moves first so the row under the pointer is tracked, pumps messages so that
                // state settles, then clicks at the same point.
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                Application.DoEvents();
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        [Fact]
        public void ListBoxArrowOfAScrolledRowOpensItsSubContacts()
        {
            LoadContacts(Enumerable.Range(1, 6).Select(n =>
            {
                var company = ContactFactory.CreateCompanyContact(new Source(), "company" + n);
                company.Name = "Company " + n;
                company.SubContacts.Add(Person("Member " + n, "070123456" + n));
                return (IContact)company;
            }).ToArray());
            // Too short for six rows, so selecting the last one forces a scroll.
            using (var form = new Form { ClientSize = new System.Drawing.Size(300, 120) })
            {
                var manager = new Manager { Dock = DockStyle.Fill };
                form.Controls.Add(manager);
                var list = new PointerListBox();
                manager.SetControl(list);
                list.SetItems(ContactManager.Instance.GetContactContainers());
                form.Show();
                list.SelectedIndex = 5;
                list.ScrollToSelected();

                // The arrow at the right end of the last row, which the scroll brought to the bottom.
                list.MoveAndClick(list.Width - 10, list.Height - list.Margin.Bottom - 17);

                var sub = Assert.IsType<ListBox>(manager.CurrentControl);
                Assert.Equal("Company 6", sub.ItemsParent.Name);
            }
        }

        [Fact]
        public void SortableBindingListSortsNullValuesFirst()
        {
            // The null name sits between two values, showing that nulls sort before every string.
            var list = new SortableBindingList<Row>(new List<Row> { new Row { Name = "b" }, new Row(), new Row { Name = "a" } });
            var name = TypeDescriptor.GetProperties(typeof(Row))["Name"];
            ((IBindingList)list).ApplySort(name, ListSortDirection.Ascending);
            Assert.Equal(new[] { null, "a", "b" }, list.Select(r => r.Name));

            ((IBindingList)list).ApplySort(name, ListSortDirection.Descending);
            // The added row stays unsorted until ReapplySorting reorders by the last sort,
            // descending, which puts null last.
            list.Add(new Row { Name = "c" });
            list.ReapplySorting();
            Assert.Equal(new[] { "c", "b", "a", null }, list.Select(r => r.Name));
        }
    }
}
