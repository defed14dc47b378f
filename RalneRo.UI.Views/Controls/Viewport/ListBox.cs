/*
 * Draws a scrollable, selectable list that mixes contact containers, search hits, contact items
 * and calls, and opens the chosen entry through the shared Manager. On every paint, RefreshBitmap
 * renders all rows into an off-screen bitmap shifted up by the scroll offset. OnPaint then copies
 * the visible part inside the margins and rounds the corners. Row heights plus a one-pixel
 * separator are summed the same way in RefreshBitmap, ScrollToSelected and OnMouseMove, so a
 * change to one row layout has to be made in all three. Hovering selects the row under the
 * pointer. While drawing, the right-hand arrow records whether the pointer is over it, and that
 * decides whether a click opens sub-contacts or the item itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.Domain.Model;
using RalneRo.UI.Controller;
using RalneRo.UI.Localization;
using RalneRo.Util;

namespace RalneRo.UI.Views.Controls.Viewport
{
    class ListBox : Control, IManagerControl
    {
        /// <summary>
        /// Pixel heights of each row kind; every row also takes one extra pixel for the separator
        /// line drawn below it.
        /// </summary>
        private const int ContactHeight = 33;
        private const int ContactItemHeight = 28;
        private const int CallHeight = 33;

        /// <summary>
        /// Off-screen image holding all rows; it is rebuilt on each paint, and the previous one is
        /// disposed first.
        /// </summary>
        private Bitmap _bitmap;
        /// <summary>
        /// Row objects of mixed types in sorted display order; it is null until SetItems is called,
        /// and the drawing and hit-test code then treat the list as empty.
        /// </summary>
        private ArrayList _items;
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Pixels by which the content is scrolled up; 0 shows the first row at the top.
        /// </summary>
        private int _scroll;
        /// <summary>
        /// Last pointer position in control coordinates, including the margin; the draw methods
        /// test it against the arrow button.
        /// </summary>
        private Point _lastMousePos;
        /// <summary>
        /// Set while drawing when the pointer is over a row's arrow button and reset at the start
        /// of each RefreshBitmap; OnMouseClick reads it to choose between opening sub-contacts or
        /// the item.
        /// </summary>
        private bool _hoverSubItemsButton = false;

        public ListBox()
        {
            // A five-pixel margin on each side frames the list, and the style flags let OnPaint
            // draw everything double-buffered with no separate background erase.
            Margin = new Padding(5);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region IManagerControl

        /// <summary>
        /// Must be set before mouse or keyboard input arrives, since the handlers call it without a
        /// null check.
        /// </summary>
        public Manager Manager { get; set; }

        #endregion

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // Clamps to -1..Count-1. With no items or a value below -1 it becomes -1, and past
                // the end it stays on the last row, so Down on the last row changes nothing while
                // Up from row 0 gives -1. An empty list also yields -1, and every set repaints.
                if (_items == null || value < -1)
                {
                    _selectedIndex = -1;
                }
                else if (value >= _items.Count)
                {
                    _selectedIndex = _items.Count - 1;
                }
                else
                {
                    _selectedIndex = value;
                }

                Refresh();
            }
        }

        public Object SelectedItem
        {
            get
            {
                // Returns null when nothing is selected.
                if (SelectedIndex >= 0 && SelectedIndex < _items.Count)
                {
                    return _items[SelectedIndex];
                }

                return null;
            }
            set
            {
                if (_items == null || value == null)
                {
                    SelectedIndex = -1;
                    return;
                }

                // IndexOf returns -1 for an item not in the list, which clears the selection.
                SelectedIndex = _items.IndexOf(value);
            }
        }

        /// <summary>
        /// Set on a child list to the container whose sub-contacts it shows.
        /// </summary>
        public ContactContainer ItemsParent { get; set; }

        private void RefreshBitmap()
        {
            // The first pass sums the full content height so the bitmap can hold every row; for
            // example, two contacts and one contact item give (33+1)+(33+1)+(28+1) = 97 pixels.
            int height = 0;

            if (_items != null)
            {
                foreach (Object o in _items)
                {
                    if (o is ContactContainer
                       || o is SearchHit)
                    {
                        height += ContactHeight;
                    }
                    else if (o is ContactItem)
                    {
                        height += ContactItemHeight;
                    }
                    else if (o is Call)
                    {
                        height += CallHeight;
                    }

                    height++;
                }
            }

            // Never smaller than the visible area, so the copy in OnPaint always has source
            // pixels.
            if (height < Height - Margin.Horizontal)
            {
                height = Height - Margin.Horizontal;
            }

            if (_bitmap != null)
            {
                _bitmap.Dispose();
            }

            // Cleared here because the draw methods below set it again only for the row whose
            // arrow is under the pointer.
            _hoverSubItemsButton = false;

            _bitmap = new Bitmap(
                Width - Margin.Horizontal,
                height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Graphics g = Graphics.FromImage(_bitmap);
            
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

            // With no items the new ARGB bitmap stays fully transparent, so only the background
            // gradient from OnPaint shows.
            if (_items == null)
            {
                g.Dispose();
                return;
            }

            int index = 0;

            // Rows are drawn shifted up by the scroll offset, so rows above the view fall at
            // negative y and are clipped, and the first visible row starts at the bitmap's top,
            // which is the part OnPaint copies.
            int y = (_scroll * -1);
            foreach (Object o in _items)
            {
                if (o is ContactContainer)
                {
                    // Selection is matched by position, so the highlighted row is the one at
                    // _selectedIndex in the sorted list.
                    DrawContact(g, y, (ContactContainer) o, _selectedIndex == index);
                    y += ContactHeight;
                }
                else if (o is SearchHit)
                {
                    // A search hit is drawn exactly like its contact container.
                    DrawContact(g, y, ((SearchHit) o).ContactContainer, _selectedIndex == index);
                    y += ContactHeight;
                }
                else if (o is ContactItem)
                {
                    DrawContactItem(g, y, (ContactItem) o, _selectedIndex == index);
                    y += ContactItemHeight;
                }
                else if (o is Call)
                {
                    DrawCall(g, y, (Call) o, _selectedIndex == index);
                    y += ContactHeight;
                }

                // The separator is drawn on the extra pixel just after the row, and the following
                // y++ reserves it.
                using (var borderPen = new Pen(Style.BorderColor))
                    g.DrawLine(
                        borderPen,
                        0,
                        y,
                        _bitmap.Width,
                        y);
                
                y++;

                index++;
            }
            g.Dispose();
        }

        /// <summary>
        /// Lays out a contact row: a square picture as tall as the row at the left, a vertical
        /// divider, and one or two text lines starting 3 pixels right of the picture.
        /// </summary>
        private void DrawContact(Graphics g, int y, ContactContainer item, bool selected)
        {
            Rectangle rectBitmapArea = new Rectangle(
                0,
                y,
                Width - Margin.Horizontal,
                ContactHeight);

            var rectImageArea = new Rectangle(
                0,
                y,
                rectBitmapArea.Height,
                rectBitmapArea.Height);

            // The text box is inset 2 pixels top and bottom inside the 33-pixel row, leaving 29
            // pixels for up to two lines.
            Rectangle rectTextArea = new Rectangle(
                rectBitmapArea.Height + 3,
                y + 2,
                rectBitmapArea.Width - rectBitmapArea.Height,
                rectBitmapArea.Height - 4);

            SolidBrush primaryTextBrush;
            SolidBrush secondaryTextBrush;
            
            // Selected rows get a vertical blue gradient and use the highlight brush for both text
            // lines.
            if (selected)
            {
                g.FillRectangle(
                    new LinearGradientBrush(
                        rectBitmapArea,
                        Color.FromArgb(48, 148, 247),
                        Color.FromArgb(66, 128, 231),
                        90f), rectBitmapArea);
                primaryTextBrush = Style.HighlightTextBrush;
                secondaryTextBrush = Style.HighlightTextBrush;
            }
            else
            {
                primaryTextBrush = Style.TextBrush;
                secondaryTextBrush = Style.SubTextBrush;
            }

            // The picture falls back to a stock icon chosen by contact type when the contact has
            // none.
            if (item.Image != null)
            {
                g.DrawImage(item.Image, rectImageArea);
            }
            else if (item.ContactType == ContactType.Group)
            {
                g.DrawImage(Resources.group, rectImageArea);
            }
            else if (item.ContactType == ContactType.Company)
            {
                g.DrawImage(Resources.company, rectImageArea);
            }
            else if (item.ContactType == ContactType.Person)
            {
                g.DrawImage(Resources.person, rectImageArea);
            }
            else
            {
                g.DrawImage(Resources.unknown, rectImageArea);
        }

            if (item.SubContactContainers.Count > 0)
            {
                // Leaves an 18-pixel strip at the right for the sub-contacts arrow so the text
                // does not run under it.
                rectTextArea.Width -= 18;
            }

            // The two-line layout is used only for persons with a title or company: the name goes
            // on top, and the title joined with the company, or the company alone, goes below.
            if (item.ContactType == ContactType.Person
                && (!String.IsNullOrEmpty(item.Title) || !String.IsNullOrEmpty(item.Company)))
            {
                g.DrawString(
                    item.Name,
                    Style.Font,
                    primaryTextBrush,
                    new Rectangle(
                        rectTextArea.X,
                        rectTextArea.Y,
                        rectTextArea.Width,
                        Style.FontHeight));

                if (!String.IsNullOrEmpty(item.Title))
                {
                    g.DrawString(
                        String.Format("{0} - {1}", item.Title, !String.IsNullOrEmpty(item.Company) ? item.Company : ""),
                        Style.Font,
                        secondaryTextBrush,
                        new Rectangle(
                            rectTextArea.X,
                            rectTextArea.Y + Style.FontHeight,
                            rectTextArea.Width,
                            Style.FontHeight));
                }
                else if (!String.IsNullOrEmpty(item.Company))
                {
                    g.DrawString(
                        item.Company,
                        Style.Font,
                        secondaryTextBrush,
                        new Rectangle(
                            rectTextArea.X,
                            rectTextArea.Y + Style.FontHeight,
                            rectTextArea.Width,
                            Style.FontHeight));
                }
            }
            else
            {
                // Otherwise a single name line is centred vertically; with the 29-pixel text box
                // it starts at Y + 14 - FontHeight/2.
                g.DrawString(
                    item.Name,
                    Style.Font,
                    primaryTextBrush, new Rectangle(
                        rectTextArea.X,
                        rectTextArea.Y + (rectTextArea.Height / 2) - (Style.FontHeight / 2),
                        rectTextArea.Width,
                        Style.FontHeight));
            }

            if (item.SubContactContainers.Count > 0)
            {
                // The arrow tip sits 5 pixels from the right edge at the row's vertical centre.
                Point start = new Point(rectBitmapArea.Right - 5, rectBitmapArea.Top + (rectBitmapArea.Height / 2));
                // The rows are drawn already shifted by the scroll, so the pointer in control
                // coordinates is tested as it is.
                // The button rectangle is shifted by the margins because _lastMousePos includes
                // the control margin.
                Rectangle areaSubItemsButton = new Rectangle(rectBitmapArea.Right - 18 + Margin.Left, rectBitmapArea.Top + Margin.Top, 18, rectBitmapArea.Height);

                // When the pointer is inside the strip, a highlight divider is drawn at the
                // strip's left edge, converted back to bitmap coordinates by subtracting the
                // margins, and the flag makes the next click open sub-contacts.
                if (areaSubItemsButton.Contains(_lastMousePos))
                {
                    g.DrawLine(new Pen(Style.HighlightTextBrush),
                        areaSubItemsButton.X - Margin.Left, areaSubItemsButton.Y - Margin.Top,
                        areaSubItemsButton.X - Margin.Left, areaSubItemsButton.Y + areaSubItemsButton.Height - Margin.Top);
                    _hoverSubItemsButton = true;
                }

                // The triangle points right and is 5 pixels wide and 10 tall.
                g.FillPolygon(primaryTextBrush,
                    new Point[] {start,
                        new Point(start.X - 5, start.Y - 5),
                        new Point(start.X - 5, start.Y + 5) });
            }

            using (var borderPen = new Pen(Style.BorderColor))
                g.DrawLine(borderPen, rectImageArea.Right, rectImageArea.Top,
                    rectImageArea.Right, rectImageArea.Bottom);
        }

        /// <summary>
        /// Draws a 28-pixel row for a single contact detail, with an optional picture and text
        /// built from Action and Value.
        /// </summary>
        private void DrawContactItem(Graphics g, int y, ContactItem item, bool selected)
        {
            Rectangle rectBitmapArea = new Rectangle(
                0,
                y,
                _bitmap.Width,
                ContactItemHeight);

            var rectImageArea = new Rectangle(
                0,
                y,
                rectBitmapArea.Height,
                rectBitmapArea.Height);

            // The text box is inset 1 pixel top and bottom, giving 26 pixels.
            Rectangle rectTextArea = new Rectangle(
                rectBitmapArea.Height + 3,
                y + 1,
                rectBitmapArea.Width - rectBitmapArea.Height,
                rectBitmapArea.Height - 2);

            SolidBrush primaryTextBrush;
            SolidBrush secondaryTextBrush;
            SolidBrush subTextBrush;
            if (selected)
            {
                g.FillRectangle(
                    new LinearGradientBrush(
                        rectBitmapArea,
                        Color.FromArgb(48, 148, 247),
                        Color.FromArgb(66, 128, 231),
                        90f), rectBitmapArea);
                primaryTextBrush = Style.HighlightTextBrush;
                secondaryTextBrush = Style.HighlightTextBrush;
                subTextBrush = Style.HighlightTextBrush;
            }
            else
            {
                // Unselected rows show the action label in the subdued brush and the value in the
                // normal text brush.
                primaryTextBrush = Style.SubTextBrush;
                secondaryTextBrush = Style.TextBrush;
                subTextBrush = Style.SubTextBrush;
            }

            if (item.Image != null)
            {
                g.DrawImage(item.Image, rectImageArea);
            }

            // With both parts, the action goes on top in the small font and the formatted value
            // directly below it. With only one part, that part is centred vertically in the normal
            // font.
            if (item.Action != null && item.Value != null)
            {
                int padding = (rectBitmapArea.Height -
                    (Style.FontHeight + Style.FontSmallHeight)) / 3;
                g.DrawString(
                    item.Action,
                    Style.FontSmall,
                    primaryTextBrush,
                    new Rectangle(
                        rectTextArea.Left,
                        rectTextArea.Top,
                        rectTextArea.Width,
                        Style.FontSmallHeight));
                g.DrawString(
                    item.FormattedValue,
                    Style.Font,
                    secondaryTextBrush,
                    new Rectangle(
                        rectTextArea.Left,
                        rectTextArea.Top + Style.FontSmallHeight,
                        rectTextArea.Width,
                        Style.FontHeight));
            }
            else if (item.Action != null)
            {
                g.DrawString(
                    item.Action,
                    Style.Font,
                    primaryTextBrush,
                    rectTextArea.Left,
                    rectTextArea.Top + ((rectTextArea.Height - Style.FontHeight) / 2));
            }
            else if (item.Value != null)
            {
                g.DrawString(
                    item.FormattedValue,
                    Style.Font,
                    primaryTextBrush,
                    rectTextArea.Left,
                    rectTextArea.Top + ((rectTextArea.Height - Style.FontHeight) / 2));
            }
        }

        /// <summary>
        /// Draws a call row. It shows a direction icon for the call type and the main contact's
        /// name, with ", Company" appended when known, or the localized unknown-contact text. Its
        /// second line holds the formatted number on the left and the start time aligned right.
        /// </summary>
        private void DrawCall(Graphics g, int y, Call item, bool selected)
        {
            ContactContainer container = item.MainContactContainer;
            
            Rectangle rectBitmapArea = new Rectangle(
                0,
                y,
                Width - Margin.Horizontal,
                ContactHeight);

            var rectImageArea = new Rectangle(
                0,
                y,
                rectBitmapArea.Height,
                rectBitmapArea.Height);

            Rectangle rectTextArea = new Rectangle(
                rectBitmapArea.Height + 3,
                y + 2,
                rectBitmapArea.Width - rectBitmapArea.Height,
                rectBitmapArea.Height - 4);

            SolidBrush primaryTextBrush;
            SolidBrush secondaryTextBrush;

            if (selected)
            {
                g.FillRectangle(
                    new LinearGradientBrush(
                        rectBitmapArea,
                        Color.FromArgb(48, 148, 247),
                        Color.FromArgb(66, 128, 231),
                        90f), rectBitmapArea);
                primaryTextBrush = Style.HighlightTextBrush;
                secondaryTextBrush = Style.HighlightTextBrush;
            }
            else
            {
                primaryTextBrush = Style.TextBrush;
                secondaryTextBrush = Style.SubTextBrush;
            }

            // Types other than the four listed fall back to the unknown icon.
            if (item.Type == CallType.Incoming)
            {
                g.DrawImage(
                    Resources.incoming, 
                    rectImageArea);
            }
            else if (item.Type == CallType.Missed)
            {
                g.DrawImage(
                    Resources.missed, 
                    rectImageArea);
            }
            else if (item.Type == CallType.Outgoing)
            {
                g.DrawImage(
                    Resources.outgoing,
                    rectImageArea);
            }
            else if (item.Type == CallType.PickedUpByGroup)
            {
                g.DrawImage(
                    Resources.pickedupbygroup,
                    rectImageArea);
            }
            else
            {
                g.DrawImage(Resources.unknown, rectImageArea);
            }

            if (container != null && container.SubContactContainers.Count > 0)
            {
                rectTextArea.Width -= 18;
            }

            g.DrawString(
                container != null ? container.Name + (!String.IsNullOrEmpty(container.Company) ? ", " + container.Company : "") : Language.Instance.GetLocalizedString("Common_UnknownContact"),
                Style.Font,
                primaryTextBrush,
                new Rectangle(
                    rectTextArea.Left,
                    rectTextArea.Top,
                    rectTextArea.Width,
                    Style.FontHeight));

            // The second line starts one pixel below the middle of the 29-pixel text box, at Top +
            // 15.
            g.DrawString(
                item.FormattedNumber,
                Style.Font,
                secondaryTextBrush,
                new Rectangle(
                    rectTextArea.Left,
                    rectTextArea.Top + (rectTextArea.Height / 2 + 1),
                    rectTextArea.Width,
                    Style.FontHeight));

            // The time string is measured so it can end flush with the text box's right edge,
            // which already excludes the arrow strip when sub-contacts exist.
            int width = (int) Math.Round(
                g.MeasureString(
                    item.Started.ToShortTimeString(),
                    Style.Font).Width);

            g.DrawString(
                    item.Started.ToShortTimeString(),
                    Style.Font,
                    secondaryTextBrush,
                    rectTextArea.Right - width,
                    rectTextArea.Top + (rectTextArea.Height / 2 + 1));

            // Same arrow button and hover test as in DrawContact.
            if (container != null && container.SubContactContainers.Count > 0)
            {
                Point start = new Point(rectBitmapArea.Right - 5, rectBitmapArea.Top + (rectBitmapArea.Height / 2));
                Rectangle areaSubItemsButton = new Rectangle(rectBitmapArea.Right - 18 + Margin.Left, rectBitmapArea.Top + Margin.Top, 18, rectBitmapArea.Height);

                if (areaSubItemsButton.Contains(_lastMousePos))
                {
                    g.DrawLine(new Pen(Style.HighlightTextBrush),
                        areaSubItemsButton.X - Margin.Left, areaSubItemsButton.Y - Margin.Top,
                        areaSubItemsButton.X - Margin.Left, areaSubItemsButton.Y + areaSubItemsButton.Height - Margin.Top);
                    _hoverSubItemsButton = true;
                }

                g.FillPolygon(primaryTextBrush,
                    new Point[] {start,
						new Point(start.X - 5, start.Y - 5),
						new Point(start.X - 5, start.Y + 5) });
            }
            
            using (var borderPen = new Pen(Style.BorderColor))
                g.DrawLine(borderPen, rectImageArea.Right, rectImageArea.Top, 
                    rectImageArea.Right, rectImageArea.Bottom);
        }

        /// <summary>
        /// Opens the selection either as a new list of its sub-contacts (subItems true) or as a
        /// detail view, and hands the new control to the Manager; contact items are opened directly
        /// instead.
        /// </summary>
        private void OpenSelectedItem(bool subItems)
        {
            ContactContainer item = null;

            // For a call, the first contact container in enumeration order becomes the parent of a
            // sub-contact list; it stays null when the call has none.
            if (SelectedItem is Call && ((Call)SelectedItem).ContactContainers.Count > 0)
            {
                IEnumerator<ContactContainer> enumerator = ((Call)SelectedItem).ContactContainers.GetEnumerator();
                enumerator.MoveNext();
                item = enumerator.Current;
            }
            
            if (SelectedItem is ContactContainer || SelectedItem is SearchHit || SelectedItem is Call)
            {
                if (subItems)
                {
                    ISet<ContactContainer> subContactContainers = null;
                    
                    if (SelectedItem is ContactContainer)
                    {
                        subContactContainers = ((ContactContainer)SelectedItem).SubContactContainers;
                    }
                    else if (SelectedItem is SearchHit)
                    {
                        subContactContainers = ((SearchHit)SelectedItem).ContactContainer.SubContactContainers;
                    }
                    else if (SelectedItem is Call)
                    {
                        subContactContainers = ((Call)SelectedItem).SubContactContainers;
                    }

                    // Nothing opens when there are no sub-contacts.
                    if (subContactContainers == null || subContactContainers.Count == 0)
                    {
                        return;
                    }
                    
                    // The child list is another instance of this class; passing the set works
                    // because the private IEnumerable overload of SetItems is reachable here.
                    var listBox = new ListBox();
                    
                    if (SelectedItem is ContactContainer)
                    {
                        listBox.ItemsParent = (ContactContainer)SelectedItem;
                    }
                    else if (SelectedItem is SearchHit)
                    {
                        listBox.ItemsParent = ((SearchHit)SelectedItem).ContactContainer;
                    }
                    else if (SelectedItem is Call)
                    {
                        listBox.ItemsParent = item;
                    }
                    
                    listBox.SetItems(subContactContainers);
                    // Set after SetItems so the child's first row, after sorting, starts selected.
                    listBox.SelectedIndex = 0;
                    
                    if (listBox != null)
                        Manager.AddControl(listBox);
                }
                else
                {
                    ContactView detailView = null;
                    
                    if (SelectedItem is ContactContainer)
                    {
                        detailView = new ContactView((ContactContainer)SelectedItem);
                        // Detail views for contacts start with their first entry selected; a
                        // call's view is created through the Call constructor with true and gets
                        // no initial selection here.
                        detailView.SelectedIndex = 0;
                    }
                    else if (SelectedItem is SearchHit)
                    {
                        detailView = new ContactView(((SearchHit)SelectedItem).ContactContainer);
                        detailView.SelectedIndex = 0;
                    }
                    else if (SelectedItem is Call)
                    {
                        detailView = new ContactView((SelectedItem as Call), true);
                    }
                    if (detailView != null)
                        Manager.AddControl(detailView);
                }
            }
            else if (SelectedItem is ContactItem)
            {
                ((ContactItem)SelectedItem).Open();

                // The Manager is notified after the item's Open call returns.
                Manager.OnContactItemOpened();
            }
        }

        /// <summary>
        /// Down and Up move through the clamped SelectedIndex setter and then scroll the row into
        /// view. Right opens sub-contacts only when the selected row has any, and Return opens the
        /// selection. Handled is set only for keys acted on.
        /// </summary>
        public void KeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                SelectedIndex++;

                ScrollToSelected();

                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                SelectedIndex--;

                ScrollToSelected();

                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Right
                && ((SelectedItem is ContactContainer
                    && ((ContactContainer)SelectedItem).SubContactContainers.Count > 0)
                    || (SelectedItem is SearchHit
                    && ((SearchHit)SelectedItem).ContactContainer.SubContactContainers.Count > 0)
                    || (SelectedItem is Call
                    && ((Call)SelectedItem).SubContactContainers.Count > 0)))
            {
                OpenSelectedItem(true);

                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Return
                && SelectedItem != null)
            {
                OpenSelectedItem();

                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds menu commands for the contact behind the selection: the container itself, a
        /// search hit's container, or a call's first contact container. A contact item or an empty
        /// selection passes null.
        /// </summary>
        public MenuCommand[] GetMenu()
        {
            ContactContainer item = null;
            
            if (SelectedItem is Call && ((Call)SelectedItem).ContactContainers.Count > 0)
            {
                IEnumerator<ContactContainer> enumerator = ((Call)SelectedItem).ContactContainers.GetEnumerator();
                enumerator.MoveNext();
                item = enumerator.Current;
            }

            ContactContainer container = null;
            
            if (SelectedItem is ContactContainer)
            {
                container = (ContactContainer)SelectedItem;
            }
            else if (SelectedItem is Call)
            {
                container = item;
            }
            else if (SelectedItem is SearchHit)
            {
                container = ((SearchHit)SelectedItem).ContactContainer;    
            }

            return MenuFactory.GetCommands(container, true);
        }

        /// <summary>
        /// Groups open as a list of their sub-contacts and everything else as a detail view. For a
        /// call, the group test uses its first contact container, so a call without one opens as a
        /// detail view.
        /// </summary>
        public void OpenSelectedItem()
        {
            ContactContainer item = null;

            if (SelectedItem is Call && ((Call)SelectedItem).ContactContainers.Count > 0)
            {
                IEnumerator<ContactContainer> enumerator = ((Call)SelectedItem).ContactContainers.GetEnumerator();
                enumerator.MoveNext();
                item = enumerator.Current;
            }

            if ((SelectedItem is ContactContainer
                && ((ContactContainer)SelectedItem).ContactType == ContactType.Group)
                || (SelectedItem is SearchHit
                && ((SearchHit)SelectedItem).ContactContainer.ContactType == ContactType.Group)
                || (SelectedItem is Call
                && item != null
                && item.ContactType == ContactType.Group))
            {
                OpenSelectedItem(true);
            }
            else
            {
                OpenSelectedItem(false);
            }
        }

        /// <summary>
        /// Each typed overload funnels into the private IEnumerable version, so all item kinds
        /// share one list.
        /// </summary>
        public void SetItems(IList<ContactContainer> items)
        {
            SetItems(((IEnumerable)items));
        }

        public void SetItems(IList<Call> items)
        {
            SetItems(((IEnumerable)items));
        }

        public void SetItems(IList<ContactItem> items)
        {
            SetItems(((IEnumerable)items));
        }

        public void SetItems(IList<SearchHit> items)
        {
            SetItems(((IEnumerable)items));
        }

        private void SetItems(IEnumerable items)
        {
            // Items are copied into a new list, so later changes to the caller's list are not seen
            // until SetItems is called again.
            _items = new ArrayList();
            foreach (object o in items)
            {
                _items.Add(o);
            }

            // Scroll resets to the top for new content.
            _scroll = 0;
            // Reapplies the setter to clamp the old index to the new count, for example 5 becomes
            // 2 with three items, or -1 when empty. The sort runs afterwards, so the kept index
            // points at whichever item sorts into that position.
            SelectedIndex = _selectedIndex;
            _items.Sort(new ListBoxSorter());
            Refresh();
        }

        /// <summary>
        /// Walks the rows summing heights to find the selected row's top and bottom, then scrolls
        /// by the smallest amount needed: up to the row's top if it starts above the view, or down
        /// so its bottom is the last visible pixel. For example, with a 100-pixel view and scroll
        /// 0, selecting the fourth contact gives a bottom of 4 x 34 = 136, so scroll becomes 36.
        /// </summary>
        public void ScrollToSelected()
        {
            if (SelectedItem == null)
            {
                return;
            }

            int y = 0;
            int index = 0;
            foreach (Object o in _items)
            {
                // The top check runs before this row's height is added and the bottom check after,
                // so y is the row's top here and its bottom below.
                if (SelectedIndex == index
                    && y < _scroll)
                {
                    _scroll = y;
                    break;
                }

                if (o is ContactContainer || o is SearchHit)
                {
                    y += ContactHeight;
                }
                else if (o is ContactItem)
                {
                    y += ContactItemHeight;
                }
                else if (o is Call)
                {
                    y += CallHeight;
                }

                y++;

                if (SelectedIndex == index
                    && y > _scroll + (Height - Margin.Vertical))
                {
                    _scroll = y - Height + Margin.Vertical;
                    break;
                }

                index++;
            }

            Refresh();
        }

        /// <summary>
        /// Paints a white-to-grey vertical gradient inside the margins, redraws all rows into the
        /// bitmap, copies the part matching the visible area, then masks the corners to round them.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;

            g.Clear(BackColor);
            
            using (var backgroundBrush = new LinearGradientBrush(
                    new Point(0, Margin.Top),
                    new Point(0, Height - Margin.Bottom),
                    Color.FromArgb(255, 255, 255), Color.FromArgb(200, 200, 200)))
                g.FillRectangle(backgroundBrush,
                    Margin.Left, Margin.Top,
                    Width - Margin.Horizontal, Height - Margin.Vertical);

            // Rows are re-rendered on every paint, so any Refresh reflects the current selection,
            // scroll and pointer.
            RefreshBitmap();

            Rectangle destRect = new Rectangle(
                Margin.Left,
                Margin.Top,
                Width - Margin.Horizontal,
                Height - Margin.Vertical);

            // Only the top of the bitmap is copied, because the rows were already shifted by the
            // scroll when drawn.
            g.DrawImage(_bitmap,
                destRect,
                new Rectangle(0, 0, destRect.Width, destRect.Height),
                GraphicsUnit.Pixel);

            // Taking the rectangle XOR the rounded path of four 10-pixel arcs leaves the corner
            // pieces outside the path, which are then filled with the surrounding back colour.
            Region regionMask = new Region(new Rectangle(Margin.Left,
                Margin.Top,
                Width - Margin.Horizontal,
                Height - Margin.Vertical));

            GraphicsPath insideDrawArea = new GraphicsPath();
            insideDrawArea.AddArc(Margin.Left, Margin.Top, 10, 10, 180f, 90f);
            insideDrawArea.AddArc(Width - Margin.Right - 10, Margin.Right, 10, 10, 270f, 90f);
            insideDrawArea.AddArc(Width - Margin.Right - 10, Height - Margin.Bottom - 10, 10, 10, 0f, 90f);
            insideDrawArea.AddArc(Margin.Left, Height - Margin.Bottom - 10, 10, 10, 90f, 90f);
            regionMask.Xor(insideDrawArea);
           
            using (var backBrush = new SolidBrush(Style.BackColor))
                e.Graphics.FillRegion(backBrush, regionMask);
            insideDrawArea.Dispose();
            regionMask.Dispose();
        }

        /// <summary>
        /// Ignored while an overlay is shown. The hover flag from the last paint decides whether
        /// the arrow or the row was clicked, and the row is already selected by hovering.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (Manager.OverlayVisible)
            {
                return;
            }

            if (_hoverSubItemsButton)
            {
                OpenSelectedItem(true);
            }
            else
            {
                OpenSelectedItem();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Skips the work when an overlay is shown, the pointer has not moved, or there are no
            // items.
            if (Manager.OverlayVisible
                || _lastMousePos == e.Location
                || _items == null)
            {
                return;
            }

            _lastMousePos = e.Location;

            int index = -1;
            bool hoverSubItemsButton = false;

            // The hit test runs in control coordinates: rows start at the top margin minus the
            // scroll, and each spans its height plus the separator pixel.
            int y = Margin.Top - _scroll;
            int counter = 0;
            foreach (Object o in _items)
            {
                int height = 0;
                bool hasSubItems = false;

                if (o is ContactContainer)
                {
                    if (((ContactContainer)o).SubContactContainers.Count > 0)
                    {
                        hasSubItems = true;
                    }
                    height = ContactHeight;
                }
                
                if (o is SearchHit)
                {
                    if (((SearchHit)o).ContactContainer.SubContactContainers.Count > 0)
                    {
                        hasSubItems = true;
                    }

                    height = ContactHeight;
                }
                else if (o is ContactItem)
                {
                    height = ContactItemHeight;
                }
                else if (o is Call)
                {
                    if (((Call)o).SubContactContainers.Count > 0)
                    {
                        hasSubItems = true;
                    }
                    height = ContactHeight;
                }

                height++;

                // Strict comparisons mean a pointer exactly on a row boundary hits no row, and a
                // pointer below all rows leaves index at -1, which clears the selection.
                if (e.Location.Y > y && 
                    e.Location.Y < y + height)
                {
                    if (hasSubItems)
                    {
                        if (e.X > Width - Margin.Vertical - 18)
                        {
                            hoverSubItemsButton = true;
                        }
                    }

                    index = counter;
                    break;
                }

                y += height;
                counter++;
            }

            // A new row under the pointer is selected, and the setter's repaint also recomputes
            // the hover flag.
            if (index != this.SelectedIndex)
            {
                this.SelectedIndex = index;
                return;
            }

            // On the same row, a repaint happens only when this estimate differs from the flag set
            // by the last drawing, that is, when the pointer has crossed into or out of the arrow
            // strip.
            if (_hoverSubItemsButton != hoverSubItemsButton)
            {
                Refresh();
            }
        }
    }
}
