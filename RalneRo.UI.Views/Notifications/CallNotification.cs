using System.Drawing;
using System.Windows.Forms;
using RalneRo.Domain.Model;
using RalneRo.UI.Views.Controls.Notifications;

namespace RalneRo.UI.Views.Notifications
{
    /// <summary>
    /// The small top-most pop-up of a call in the screen's lower right corner: it holds the
    /// call's CallView, starts its close timer and goes when the view closes.
    /// </summary>
    public class CallNotification : Form
    {
        public CallNotification(Call call)
        {
            FormBorderStyle = FormBorderStyle.None;
            TopMost = true;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            CallView = new CallView(call);
            Controls.Add(CallView);
            CallView.Closed += delegate { Close(); };
            CallView.SizeChanged += delegate { Place(); };
            CallView.StartCloseTimer();
        }

        public CallView CallView { get; private set; }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Place();
        }

        /// <summary>
        /// Fits the view into the lower right corner; the pop-up grows upwards when the view does.
        /// </summary>
        private void Place()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            SetBounds(area.Right - CallView.Width, area.Bottom - CallView.Height, CallView.Width, CallView.Height);
        }
    }
}
