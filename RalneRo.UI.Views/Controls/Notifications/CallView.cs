/*
 * Builds a notification panel for a single call. It fills in a status icon, a contact picture, the
 * name, title and company, the number and the current time, and it hosts a ContactView inside a
 * Manager strip. A close button and the close timer both end up in Close. Close stops the timer,
 * removes the panel from its parent on the parent's thread and then raises Closed. The timer runs
 * only after StartCloseTimer is called, and it is disposed along with the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalneRo.Domain.Model;
using RalneRo.UI.Localization;
using RalneRo.UI.Views.Controls.Viewport;
using RalneRo.UI.Views.Notifications;
using RalneRo.API.Classes;
using Timer = System.Windows.Forms.Timer;

namespace RalneRo.UI.Views.Controls.Notifications
{
    public class CallView : UserControl
    {
        private readonly bool closing = false;
        private readonly Timer timer;
        private readonly Call call;
        private readonly ContactContainer contactContainer;
        /// <summary>
        /// Backing delegate for the Closed event. It is null while nobody has subscribed, which is
        /// why Close checks it before raising.
        /// </summary>
        private event EventHandler closed;

        private IContainer components;
        private PictureBox uxPicture;
        private Label uxName;
        private Label uxLine2;
        private Label uxLine1;
        private Manager manager1;
        private TransparentPictureBox uxStatusPicture;
        private Label uxNumber;
        private Label uxCallLength;
        private Label uxCallTime;

        /// <summary>
        /// The constructor does not start the timer. Callers must call this for the panel to close
        /// by itself.
        /// </summary>
        public void StartCloseTimer()
        {
            this.timer.Start();
        }

        public CallView(Call call)
        {
            // This must be set before the "Common_UnknownContact" lookup further down.
            Language.Instance.LocalizedResourcePath = "RalneRo.UI.Localization.Localization";

            // This is the Windows Forms timer, so Tick runs on the UI thread's message loop.
            this.timer = new Timer();
            // The setting is in seconds and the timer wants milliseconds: 15 becomes 15000. With
            // no setting the delay is 20000 ms, which is 20 s.
            this.timer.Interval = Domain.Business.Settings.Instance.CallViewCloseDelay == null ? 20000 : (((int)Domain.Business.Settings.Instance.CallViewCloseDelay) * 1000);
            // The handler calls Close, and Close stops the timer first, so one Start leads to at
            // most one close from a tick.
            this.timer.Tick += new EventHandler(CloseTimeElapsed);
            // This creates every label and picture box, so it must run before the code below that
            // assigns their Text and Image.
            InitializeComponent();
            this.call = call;

            // Only the first container the enumerator yields is used. With an empty set
            // contactContainer stays null, and the picture and name fall back to unknown.
            if (call.ContactContainers.Count > 0)
            {
                // The Count check above means MoveNext returns true here, so Current is the first
                // element and not a default value.
                System.Collections.Generic.IEnumerator<ContactContainer> enu = call.ContactContainers.GetEnumerator();
                enu.MoveNext();
                this.contactContainer = enu.Current;
            }

            // Other call types keep the designer's default status image.
            switch (this.call.Type)
            {
                case CallType.Incoming:
                    this.uxStatusPicture.Image = Resources.incoming;
                    break;
                case CallType.Missed:
                    this.uxStatusPicture.Image = Resources.missed;
                    break;
                case CallType.Outgoing:
                    this.uxStatusPicture.Image = Resources.outgoing;
                    break;
                case CallType.PickedUpByGroup:
                    this.uxStatusPicture.Image = Resources.pickedupbygroup;
                    break;
            }

            // The details view has its header hidden. The Manager it goes into starts minimized,
            // as the designer sets.
            ContactView cv = new ContactView(call, false) { ShowHeader = false };
            this.manager1.SetControl(cv);

            // A contact's own image takes precedence over the type icons.
            if (this.contactContainer != null && this.contactContainer.Image != null)
            {
                this.uxPicture.Image = this.contactContainer.Image;
            }
            else if (this.contactContainer != null && this.contactContainer.ContactType == RalneRo.API.Classes.ContactType.Group)
            {
                this.uxPicture.Image = Resources.group;
            }
            else if (this.contactContainer != null && this.contactContainer.ContactType == RalneRo.API.Classes.ContactType.Company)
            {
                this.uxPicture.Image = Resources.company;
            }
            else if (this.contactContainer != null && this.contactContainer.ContactType == RalneRo.API.Classes.ContactType.Person)
            {
                this.uxPicture.Image = Resources.person;
            }
            else
            {
                this.uxPicture.Image = Resources.unknown;
            }

            // The fallback text depends on the resource path that is set at the top of the
            // constructor.
            this.uxName.Text = this.contactContainer != null ? this.contactContainer.Name : Language.Instance.GetLocalizedString("Common_UnknownContact");

            // Title and company are shown only for persons. Otherwise the lines are blanked, which
            // also clears the designer placeholder text.
            if (this.contactContainer != null && this.contactContainer.ContactType == RalneRo.API.Classes.ContactType.Person)
            {
                // Title goes on the upper line at y 20 and company on the lower line at y 33.
                this.uxLine1.Text = this.contactContainer.Title;
                this.uxLine2.Text = this.contactContainer.Company;
            }
            else
            {
                this.uxLine1.Text = "";
                this.uxLine2.Text = "";
            }


            this.uxNumber.Text = this.call.FormattedNumber;
            // This shows the time the view was built, not a time taken from the call.
            this.uxCallTime.Text = string.Format("{0:HH:mm:ss}", DateTime.Now);

            CloseButton button = new CloseButton();
            this.Controls.Add(button);
            // A click closes the panel the same way the timer does, by calling Close.
            button.Click += new EventHandler(close_Click);
            // This is placed after InitializeComponent so that Width is already set. The anchor
            // keeps the button at the right edge if the panel resizes.
            button.Location = new Point(this.Width - button.Width - 1, 0);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // The button is added last, so this raises it above the designer controls.
            button.BringToFront();
        }

        private void CloseTimeElapsed(object sender, EventArgs eventArgs)
        {
            this.Close();
        }

        private void close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public event EventHandler Closed
        {
            add { this.closed += value; }
            remove { this.closed -= value; }
        }

        public bool Closing
        {
            get { return this.closing; }
        }

        /// <summary>
        /// Calling Close twice is harmless. The first call removes the panel, which leaves Parent
        /// null, so a second call only stops the timer again and raises nothing.
        /// </summary>
        public void Close()
        {
            this.timer.Stop();
            // A view with no parent is not removed, and Closed is not raised.
            if (this.Parent != null)
            {
                // The removal goes through the parent's thread. Closed is raised only after Invoke
                // returns.
                this.Parent.Invoke((MethodInvoker)delegate
                {
                    // The parent is read again inside the delegate, on the thread that owns it.
                    this.Parent.Controls.Remove(this);
                });

                if (this.closed != null)
                {
                    // Subscribers run on the caller's thread, after the removal has finished.
                    this.closed(this, new EventArgs());
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                // The timer is disposed only when disposing is true, so managed objects are left
                // alone on the finalizer path.
                this.timer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 230 by 84 panel. The 50 by 50 picture sits at the left, the text column
        /// starts at x 59, the status icon overlaps the picture's lower right corner and the
        /// Manager strip spans the bottom from y 64. GrowAndShrink auto-sizing lets the panel fit
        /// its content, and the call length label starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CallView));
            this.uxName = new Label();
            this.uxLine2 = new Label();
            this.uxLine1 = new Label();
            this.uxPicture = new PictureBox();
            this.uxNumber = new Label();
            this.uxCallLength = new Label();
            this.uxCallTime = new Label();
            this.uxStatusPicture = new TransparentPictureBox();
            this.manager1 = new Manager();
            ((ISupportInitialize)(this.uxPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // uxName
            // 
            this.uxName.AutoSize = true;
            this.uxName.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.uxName.Location = new Point(59, 3);
            this.uxName.Name = "uxName";
            this.uxName.Size = new Size(49, 17);
            this.uxName.TabIndex = 1;
            this.uxName.Text = "Name";
            // 
            // uxLine2
            // 
            this.uxLine2.AutoSize = true;
            this.uxLine2.Location = new Point(59, 33);
            this.uxLine2.Name = "uxLine2";
            this.uxLine2.Size = new Size(51, 13);
            this.uxLine2.TabIndex = 3;
            this.uxLine2.Text = "Company";
            // 
            // uxLine1
            // 
            this.uxLine1.AutoSize = true;
            this.uxLine1.Location = new Point(59, 20);
            this.uxLine1.Name = "uxLine1";
            this.uxLine1.Size = new Size(27, 13);
            this.uxLine1.TabIndex = 2;
            this.uxLine1.Text = "Title";
            // 
            // uxPicture
            // 
            this.uxPicture.Location = new Point(3, 3);
            this.uxPicture.Name = "uxPicture";
            this.uxPicture.Size = new Size(50, 50);
            this.uxPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            this.uxPicture.TabIndex = 0;
            this.uxPicture.TabStop = false;
            // 
            // uxNumber
            // 
            this.uxNumber.AutoSize = true;
            this.uxNumber.Location = new Point(59, 46);
            this.uxNumber.Name = "uxNumber";
            this.uxNumber.Size = new Size(44, 13);
            this.uxNumber.TabIndex = 8;
            this.uxNumber.Text = "Number";
            // 
            // uxCallLength
            // 
            this.uxCallLength.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.uxCallLength.AutoSize = true;
            this.uxCallLength.Location = new Point(178, 7);
            this.uxCallLength.Name = "uxCallLength";
            this.uxCallLength.Size = new Size(49, 13);
            this.uxCallLength.TabIndex = 9;
            this.uxCallLength.Text = "00:00:00";
            this.uxCallLength.Visible = false;
            // 
            // uxCallTime
            // 
            this.uxCallTime.AutoSize = true;
            this.uxCallTime.Location = new Point(159, 46);
            this.uxCallTime.Name = "uxCallTime";
            this.uxCallTime.Size = new Size(49, 13);
            this.uxCallTime.TabIndex = 10;
            this.uxCallTime.Text = "00:00:00";
            // 
            // uxStatusPicture
            // 
            this.uxStatusPicture.Image = ((Image)(resources.GetObject("uxStatusPicture.Image")));
            this.uxStatusPicture.Location = new Point(29, 27);
            this.uxStatusPicture.Name = "uxStatusPicture";
            this.uxStatusPicture.Size = new Size(31, 31);
            this.uxStatusPicture.TabIndex = 4;
            this.uxStatusPicture.Text = "transparentPictureBox1";
            // 
            // manager1
            // 
            this.manager1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.manager1.Location = new Point(0, 64);
            this.manager1.Margin = new Padding(0);
            this.manager1.Minimized = true;
            this.manager1.MinimizedEnabled = true;
            this.manager1.Name = "manager1";
            this.manager1.Size = new Size(230, 20);
            this.manager1.TabIndex = 7;
            this.manager1.Text = "manager1";
            // 
            // CallView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Style.BackColor;
            this.Controls.Add(this.uxCallTime);
            this.Controls.Add(this.uxCallLength);
            this.Controls.Add(this.uxNumber);
            this.Controls.Add(this.uxStatusPicture);
            this.Controls.Add(this.manager1);
            this.Controls.Add(this.uxPicture);
            this.Controls.Add(this.uxName);
            this.Controls.Add(this.uxLine2);
            this.Controls.Add(this.uxLine1);
            this.ForeColor = Color.White;
            this.Margin = new Padding(0);
            this.Name = "CallView";
            this.Size = new Size(230, 84);
            ((ISupportInitialize)(this.uxPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
