/*
 * Keeps views on a stack. Only the top one is visible, and it fills the space under a fixed-height
 * bar. AddControl pushes a view and hides the one below, GoBack pops and disposes it, and
 * SetControl empties the stack first. After every change, UpdateView re-derives the visibility of
 * the bar's labels and of the top view. When MinimizedEnabled is set, it also derives the height.
 * Keys reach the top view first, and the menu label fills a context menu from the top view's
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.UI.Localization;

namespace RalneRo.UI.Views.Controls.Viewport
{
    /// <summary>
    /// Holds a stack of views: the newest fills it, and a bar above goes back a step and opens the
    /// view's menu. Minimized, only the bar shows; with MinimizedEnabled a click on it toggles.
    /// </summary>
    public class Manager : Control
    {
        private const int BarHeight = 20;
        /// <summary>
        /// Every control on the stack is also a child control, and only the top one may be visible.
        /// </summary>
        private readonly Stack<Control> _controls = new Stack<Control>();
        private readonly Panel _bar = new Panel();
        private readonly Label _back = new Label();
        private readonly Label _menu = new Label();
        private readonly ContextMenuStrip _menuStrip = new ContextMenuStrip();
        private bool _minimized;

        public event EventHandler ContactItemOpened;

        public Manager()
        {
            _bar.Dock = DockStyle.Top;
            _bar.Height = BarHeight;
            // Only clicks on the bar itself toggle; the labels have their own click handlers.
            _bar.Click += delegate { if (MinimizedEnabled) Minimized = !Minimized; };
            foreach (var label in new[] { _back, _menu })
            {
                label.AutoSize = true;
                label.Cursor = Cursors.Hand;
                label.TextAlign = ContentAlignment.MiddleLeft;
                _bar.Controls.Add(label);
            }
            _back.Dock = DockStyle.Left;
            _back.Text = Language.Instance.GetLocalizedString("Manager_GoBack");
            _back.Click += delegate { GoBack(); };
            _menu.Dock = DockStyle.Right;
            _menu.Text = Language.Instance.GetLocalizedString("Manager_OpenMenu");
            _menu.Click += delegate { ShowMenu(); };
            Controls.Add(_bar);
            // With an empty stack, this hides both the back and the menu labels.
            UpdateView();
        }

        public bool Minimized
        {
            get { return _minimized; }
            set
            {
                _minimized = value;
                UpdateView();
            }
        }

        public bool MinimizedEnabled { get; set; }

        /// <summary>
        /// True while the menu is open over the view.
        /// </summary>
        public bool OverlayVisible
        {
            get { return _menuStrip.Visible; }
        }

        public Control CurrentControl
        {
            get { return _controls.Count > 0 ? _controls.Peek() : null; }
        }

        /// <summary>
        /// Drops all views and shows this one.
        /// </summary>
        public void SetControl(Control control)
        {
            while (_controls.Count > 0)
            {
                var old = _controls.Pop();
                Controls.Remove(old);
                // Views that are dropped are disposed, so callers must not reuse them.
                old.Dispose();
            }
            AddControl(control);
        }

        /// <summary>
        /// Shows this view over the current one, which comes back on GoBack.
        /// </summary>
        public void AddControl(Control control)
        {
            if (CurrentControl != null)
            {
                // The previous view is hidden, not removed, so it comes back with its state intact
                // after GoBack.
                CurrentControl.Visible = false;
            }
            if (control is IManagerControl)
            {
                ((IManagerControl)control).Manager = this;
            }
            control.Dock = DockStyle.Fill;
            _controls.Push(control);
            Controls.Add(control);
            // BringToFront makes the Fill view dock last, so it takes only the space left below
            // the bar.
            control.BringToFront();
            UpdateView();
        }

        public void GoBack()
        {
            // The bottom view is never popped; with zero or one view, GoBack does nothing.
            if (_controls.Count <= 1)
            {
                return;
            }
            var old = _controls.Pop();
            Controls.Remove(old);
            old.Dispose();
            // UpdateView makes the new top view visible again, unless the manager is minimized.
            UpdateView();
        }

        /// <summary>
        /// Hands the key to the current view; Left, if the view leaves it, goes back a step.
        /// </summary>
        public void KeyDown(KeyEventArgs e)
        {
            if (CurrentControl is IManagerControl)
            {
                ((IManagerControl)CurrentControl).KeyDown(e);
            }
            // Left goes back only if the view left it unhandled and there is a view below it.
            if (!e.Handled && e.KeyCode == Keys.Left && _controls.Count > 1)
            {
                GoBack();
                e.Handled = true;
            }
        }

        public void OnContactItemOpened()
        {
            if (ContactItemOpened != null)
            {
                ContactItemOpened(this, EventArgs.Empty);
            }
        }

        private void ShowMenu()
        {
            _menuStrip.Items.Clear();
            MenuCommand[] commands = CurrentControl is IManagerControl ? ((IManagerControl)CurrentControl).GetMenu() : null;
            // If the view is not an IManagerControl or has no commands, the menu stays empty and
            // is not shown.
            if (commands == null || commands.Length == 0)
            {
                return;
            }
            foreach (var command in commands)
            {
                // A copy, so each click handler keeps its own command.
                var c = command;
                _menuStrip.Items.Add(c.Text, null, delegate { c.Execute(); });
            }
            // Opens just below the menu label.
            _menuStrip.Show(_menu, new Point(0, _menu.Height));
        }

        private void UpdateView()
        {
            _back.Visible = _controls.Count > 1;
            _menu.Visible = CurrentControl != null;
            if (CurrentControl != null)
            {
                CurrentControl.Visible = !_minimized;
            }
            if (MinimizedEnabled)
            {
                // Example: BarHeight 20 and a view preferring 130 give 150; when minimized, or
                // with no view, 20. Without MinimizedEnabled, the height is left to the layout.
                Height = _minimized || CurrentControl == null ? BarHeight : BarHeight + CurrentControl.PreferredSize.Height;
            }
        }
    }
}
