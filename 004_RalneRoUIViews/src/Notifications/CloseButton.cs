using System.Drawing;
using System.Windows.Forms;

namespace RalneRo.UI.Views.Notifications
{
    /// <summary>
    /// The small flat "x" that closes a notification.
    /// </summary>
    public class CloseButton : Button
    {
        public CloseButton()
        {
            Text = "x";
            Size = new Size(18, 18);
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            ForeColor = Color.White;
            TabStop = false;
        }
    }
}
