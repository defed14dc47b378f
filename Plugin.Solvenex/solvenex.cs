/*
 * Provides a settings control that binds database connection fields to the saved application
 * settings and holds a hidden registration panel, plus a licence check that decides whether the
 * plugin may be installed. CheckForLicense first sets the application key from this assembly's
 * GuidAttribute, then reads the licence state. A purchased licence or a running trial allows the
 * install. An expired trial opens a settings window, saves or reloads Settings.Default depending
 * on how that window closes, and reads the state again.
 */
namespace Plugin.Solvenex {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using RalneRo.API;
    using RalneRo.API.Classes;
    using BriroTro.DataLayer;
    using BriroTro.Licensing;
    using BriroTro.Licensing.Winforms;
    using BriroTro.Push;
    using Plugin.Solvenex.Properties;

    /// <summary>
    /// The registration panel starts hidden in InitializeComponent, and the SoftwareActivated
    /// handler hides it again.
    /// </summary>
    public class SettingsForm : UserControl {
        private IContainer components;
        private DBSettings dbSettings1;
        private GroupBox uxLicensePanel;
        private RegisterForm uxRegisterForm;

        public SettingsForm() {
            this.InitializeComponent();
        }

        private void SettingsForm_Load(object sender, EventArgs e) {
        }

        private void uxRegisterForm_SoftwareActivated(object sender, EventArgs e) {
            // The registration box is hidden once activation succeeds.
            this.uxLicensePanel.Visible = false;
        }

        /// <summary>
        /// Designer-created components are released only when disposing is true, while the base
        /// Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each field is given its saved value and also bound with OnPropertyChanged, so every edit
        /// in the control is written straight back into Settings.Default. SuspendLayout and
        /// ResumeLayout wrap the setup so that layout runs once, in PerformLayout.
        /// </summary>
        private void InitializeComponent() {
            this.dbSettings1 = new DBSettings();
            this.uxLicensePanel = new GroupBox();
            this.uxRegisterForm = new RegisterForm();
            this.uxLicensePanel.SuspendLayout();
            this.SuspendLayout();

            this.dbSettings1.AccessDB = Settings.Default.AccessDB;
            this.dbSettings1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dbSettings1.AutoSize = true;
            this.dbSettings1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dbSettings1.BackColor = System.Drawing.Color.Transparent;
            this.dbSettings1.DataBindings.Add(new Binding("AccessDB", Settings.Default, "AccessDB", true, DataSourceUpdateMode.OnPropertyChanged));
            this.dbSettings1.DataBindings.Add(new Binding("ServerPath", Settings.Default, "ServerPath", true, DataSourceUpdateMode.OnPropertyChanged));
            this.dbSettings1.DataBindings.Add(new Binding("SQLDatabase", Settings.Default, "SqlDatabase", true, DataSourceUpdateMode.OnPropertyChanged));
            this.dbSettings1.DataBindings.Add(new Binding("SQLHost", Settings.Default, "SqlHost", true, DataSourceUpdateMode.OnPropertyChanged));
            this.dbSettings1.DataBindings.Add(new Binding("UseSQL", Settings.Default, "UseSql", true, DataSourceUpdateMode.OnPropertyChanged));
            this.dbSettings1.Location = new System.Drawing.Point(0, 0);
            this.dbSettings1.MinimumSize = new System.Drawing.Size(344, 103);
            this.dbSettings1.Name = "dbSettings1";
            this.dbSettings1.ServerPath = Settings.Default.ServerPath;
            this.dbSettings1.Size = new System.Drawing.Size(380, 135);
            this.dbSettings1.SQLDatabase = Settings.Default.SqlDatabase;
            this.dbSettings1.SQLHost = Settings.Default.SqlHost;
            this.dbSettings1.TabIndex = 0;
            this.dbSettings1.UseSQL = Settings.Default.UseSql;
            this.uxLicensePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.uxLicensePanel.Controls.Add(this.uxRegisterForm);
            this.uxLicensePanel.Location = new System.Drawing.Point(3, 109);
            this.uxLicensePanel.Name = "uxLicensePanel";
            this.uxLicensePanel.Size = new System.Drawing.Size(377, 94);
            this.uxLicensePanel.TabIndex = 4;
            this.uxLicensePanel.TabStop = false;
            this.uxLicensePanel.Text = "Licens";
            this.uxLicensePanel.Visible = false;

            this.uxRegisterForm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.uxRegisterForm.Location = new System.Drawing.Point(6, 19);
            this.uxRegisterForm.Name = "uxRegisterForm";
            this.uxRegisterForm.PurchaseUrl = "http://www.store.example/buy.php";
            this.uxRegisterForm.Size = new System.Drawing.Size(365, 71);
            this.uxRegisterForm.TabIndex = 0;
            this.uxRegisterForm.SoftwareActivated += new EventHandler(this.uxRegisterForm_SoftwareActivated);
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.uxLicensePanel);
            this.Controls.Add(this.dbSettings1);
            this.Name = "SettingsForm";
            this.Size = new System.Drawing.Size(380, 210);
            this.Load += new EventHandler(this.SettingsForm_Load);
            this.uxLicensePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    static class Common {
        /// <summary>
        /// Passes whatever AssemblyGuidString returns, so the key is tied to this assembly's
        /// GuidAttribute.
        /// </summary>
        public static void InitLicense() {
            BriroTro.Licensing.Winforms.Licensing.SetApplicationKey(AssemblyGuidString());
        }

        /// <summary>
        /// Check for license and show purchase dialog if needed. Return true if ok to install the plugin.
        /// </summary>
        public static bool CheckForLicense(ShowMessageDelegate showMessage) {
            // The application key must be set before the licence state is queried.
            InitLicense();
           
            // A purchased licence or a trial returns true, and a trial also reports the remaining
            // days through the supplied delegate.
            LicenseState result = BriroTro.Licensing.Winforms.Licensing.GetLicenseState();
            if (result == LicenseState.Purchased) {
                return true;
            } else if (result == LicenseState.Trial) {
                showMessage("Du har " + BriroTro.Licensing.Winforms.Licensing.GetTrialDaysLeft() + " dagar kvar på din testperiod.", null);
                return true;
            } else if (result == LicenseState.PurchasedLicenseExpired) {
                // An expired purchased licence only warns, then falls through to refuse the
                // install.
                MessageBox.Show("Din licens har gått ut. Du måste förlänga den.", "RalneRo - Solvenex");
            } else if (result == LicenseState.TrialPeriodExpired) {
                //Show dialog to purchase new license
                using (SettingsWindow dlg = new SettingsWindow()) {
                    // The bindings write each edit into Settings.Default as it happens, so OK
                    // persists them and any other result reloads to discard them.
                    if (dlg.ShowDialog() == DialogResult.OK) {
                        Settings.Default.Save();
                    } else {
                        Settings.Default.Reload();
                    }
                }
                //Check if user has purchased a license key.  Return accordingly
                result = BriroTro.Licensing.Winforms.Licensing.GetLicenseState();
                // The install is allowed only if the licence became purchased while the window was
                // open; otherwise the final return refuses it.
                if (result == LicenseState.Purchased) {
                    return true;
                }
            } else {
                // Any other licence state refuses the install.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Return the guid for this assembly.
        /// </summary>
        public static string AssemblyGuidString() {
            // Only attributes declared on this assembly are read, and the first one found supplies
            // the value.
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
            // Returns an empty string when the assembly has no GuidAttribute.
            if (attributes.Length > 0) {
                return ((System.Runtime.InteropServices.GuidAttribute)attributes[0]).Value;
            } else {
                return string.Empty;
            }
        }
    }
}
