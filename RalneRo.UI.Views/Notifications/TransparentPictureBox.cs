/*
 * Paints only its image, stretched over its bounds, on a transparent background so the parent
 * shows through around it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RalneRo.UI.Views.Notifications
{
    /// <summary>
    /// Draws its image over what lies behind it.
    /// </summary>
    public class TransparentPictureBox : Control
    {
        private Image _image;

        public TransparentPictureBox()
        {
            // WinForms accepts a Transparent BackColor only when SupportsTransparentBackColor is
            // set.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                // Invalidate repaints at once with the new image; null leaves only the background.
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_image != null)
            {
                e.Graphics.DrawImage(_image, ClientRectangle);
            }
        }
    }
}
