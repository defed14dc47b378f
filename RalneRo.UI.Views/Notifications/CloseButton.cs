/*
 * Draws a white cross on a 16-by-16 hand-cursor control, with no click handling of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RalneRo.UI.Views.Notifications
{
    /// <summary>
    /// The small "x" that closes a notification.
    /// </summary>
    public class CloseButton : Control
    {
        public CloseButton()
        {
            Size = new Size(16, 16);
            Cursor = Cursors.Hand;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(Color.White, 2))
            {
                // The two diagonals are inset by 4 pixels: on 16×16 they run from (4,4) to (11,11)
                // and from (11,4) to (4,11).
                e.Graphics.DrawLine(pen, 4, 4, Width - 5, Height - 5);
                e.Graphics.DrawLine(pen, Width - 5, 4, 4, Height - 5);
            }
        }
    }
}
