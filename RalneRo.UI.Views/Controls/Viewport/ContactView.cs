/*
 * Shows a header label above a list of contact items and serves as a view inside a Manager. It
 * passes keys and the Manager on to the list, supplies the container's menu, and reports a
 * preferred height from the item count taken at construction.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using RalneRo.UI.Controller;
using RalneRo.UI.Localization;

namespace RalneRo.UI.Views.Controls.Viewport
{
    /// <summary>
    /// A contact's (or a call's) items in a list, under a header with the contact's name.
    /// </summary>
    internal class ContactView : UserControl, IManagerControl
    {
        private readonly ContactContainer _container;
        private readonly Label _header = new Label();
        private readonly ListBox _list = new ListBox();
        private readonly int _count;
        private bool _showHeader = true;
        private Manager _manager;

        public ContactView(ContactContainer container)
            : this(container, container.Name, PluginManager.Instance.GetContactItems(container), true)
        {
        }

        /// <summary>
        /// A call with no name gets the localized "Common_UnknownContact" text as its header.
        /// </summary>
        public ContactView(Call call, bool showHeader)
            : this(call.MainContactContainer, call.Name ?? Language.Instance.GetLocalizedString("Common_UnknownContact"), call.Items, showHeader)
        {
        }

        private ContactView(ContactContainer container, string name, IList<ContactItem> items, bool showHeader)
        {
            _container = container;
            // The count is taken once here, so later changes to the items do not change the
            // preferred height.
            _count = items.Count;
            _header.Dock = DockStyle.Top;
            _header.Text = name;
            _header.Font = new Font(Style.Font, FontStyle.Bold);
            _header.TextAlign = ContentAlignment.MiddleLeft;
            _list.Dock = DockStyle.Fill;
            _list.SetItems(items);
            // The Fill list is added before the Top header so the header takes its strip first and
            // the list fills what is left.
            Controls.Add(_list);
            Controls.Add(_header);
            ShowHeader = showHeader;
        }

        public bool ShowHeader
        {
            get { return _showHeader; }
            set
            {
                _showHeader = value;
                _header.Visible = value;
            }
        }

        public int SelectedIndex
        {
            get { return _list.SelectedIndex; }
            set { _list.SelectedIndex = value; }
        }

        public Manager Manager
        {
            get { return _manager; }
            set
            {
                _manager = value;
                // The list gets the same Manager this view was given.
                _list.Manager = value;
            }
        }

        public void KeyDown(KeyEventArgs e)
        {
            _list.KeyDown(e);
        }

        public MenuCommand[] GetMenu()
        {
            return MenuFactory.GetCommands(_container, false);
        }

        /// <summary>
        /// Tall enough for the header and every item row (28 pixels and a separator each).
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // A hidden header adds 0. For example, a 23-pixel header and 3 items give 23 + 87 plus
            // the list's vertical margin.
            return new Size(Width, (_showHeader ? _header.Height : 0) + _count * 29 + _list.Margin.Vertical);
        }
    }
}
