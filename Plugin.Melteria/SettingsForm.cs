/*
 * User control that edits the connection settings and tests them. The host and database name text
 * boxes are bound to Settings.Default and update it on every change. The radio buttons write
 * DatabaseType through Radio_CheckedChanged, and TestConnection builds a throwaway session factory
 * from those live values.
 */
using System;
using System.Windows.Forms;
using RalneRo.UI.Localization;

namespace Plugin.Melteria
{
    ///<summary>
    /// SettingsForm
    ///</summary>
    public partial class SettingsForm : UserControl
    {
        public SettingsForm()
        {
            InitializeComponent();

            // An empty DatabaseType is shown as SQL Server, without writing that value back to the
            // settings.
            DbConnectionType dbConnectionType = DbConnectionType.SqlServer;
            if (!String.IsNullOrEmpty(Properties.Settings.Default.DatabaseType))
            {
                dbConnectionType = (DbConnectionType)Enum.Parse(typeof(DbConnectionType), Properties.Settings.Default.DatabaseType);
            }
            if (dbConnectionType == DbConnectionType.SqlServer)
            {
                this.SqlServerRadio.Checked = true;
            }
            else
            {
                this.PervasiveSqlRadio.Checked = true;
            }
        }

        /// <summary>
        /// Save connection type to settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            DbConnectionType dbConnectionType;

            // The handler is attached only to PervasiveSqlRadio; switching between the two radios
            // in the group changes its state either way, so each switch lands here.
            if (this.PervasiveSqlRadio.Checked)
            {
                dbConnectionType = DbConnectionType.PervasiveSql;
            }
            else
            {
                dbConnectionType = DbConnectionType.SqlServer;
            }

            Properties.Settings.Default.DatabaseType = dbConnectionType.ToString();
        }

        /// <summary>
        /// Test connection with supplied settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TestConnection(object sender, EventArgs e)
        {
            // The button stays disabled while the factory is built, so the user cannot start a
            // second test.
            this.TestButton.Enabled = false;
            try
            {
                // Uses the values already in Settings.Default, saved or not, and disposes the
                // factory at once, since only whether the build succeeds matters.
                var sessionFactory = SessionUtil.CreateSessionFactory();
                sessionFactory.Dispose();
                MessageBox.Show(Language.Instance.GetLocalizedString("Settings_ConnectionSuccessful"), "RalneRo", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception x)
            {
                MessageBox.Show(String.Format("{0}\r\n{1}", Language.Instance.GetLocalizedString("Settings_ConnectionFailed"), x.Message), "RalneRo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.TestButton.Enabled = true;
        }
    }
}
