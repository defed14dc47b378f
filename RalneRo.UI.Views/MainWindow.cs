using System.Drawing;
using System.Windows.Forms;
using RalneRo.Domain.Business;
using RalneRo.UI.Localization;
using RalneRo.UI.Views.Controls.Viewport;
using ListBox = RalneRo.UI.Views.Controls.Viewport.ListBox;

namespace RalneRo.UI.Views
{
    /// <summary>
    /// The main window: a search box over a Manager holding a list of the recent calls (empty
    /// box) or the search hits (typed text). The arrow keys and Return in the box go to the list.
    /// </summary>
    public class MainWindow : Form
    {
        private readonly TextBox _search = new TextBox();
        private readonly Manager _manager = new Manager();

        public MainWindow()
        {
            Text = Localization.Localization.Program_Main_RalneRo;
            Size = new Size(320, 480);
            BackColor = Style.BackColor;
            ForeColor = Color.White;
            var label = new Label { Text = Localization.Localization.Main_Search, Dock = DockStyle.Top, AutoSize = true };
            _search.Dock = DockStyle.Top;
            _search.TextChanged += delegate { RefreshList(); };
            _search.KeyDown += (s, e) => _manager.KeyDown(e);
            _manager.Dock = DockStyle.Fill;
            _manager.ContactItemOpened += delegate { Hide(); };
            Controls.Add(_manager);
            Controls.Add(_search);
            Controls.Add(label);
            RefreshList();
        }

        public Manager Manager
        {
            get { return _manager; }
        }

        public string Query
        {
            get { return _search.Text; }
            set { _search.Text = value; }
        }

        public void RefreshList()
        {
            var list = new ListBox();
            if (_search.Text.Trim().Length == 0)
            {
                list.SetItems(PhoneManager.Instance.GetRecentCalls(20));
            }
            else
            {
                list.SetItems(SearchEngine.Instance.Search(_search.Text));
            }
            list.SelectedIndex = 0;
            _manager.SetControl(list);
        }
    }
}
