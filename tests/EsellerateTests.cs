/*
 * Runs the licence validator against a per-test registry subkey under the current user, which
 * Dispose deletes again. Trial tests plant an encrypted first-run record through SetFirstRun and
 * read back what the validator wrote. Activation and purchase tests run on the test thread while
 * CloseMessageBox's timer captures and closes the modal error box the validator shows. Each test
 * then checks that no serial was stored.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using BriroTro.Common.eSellerate;
using BriroTro.Common.eSellerate.Model;
using BriroTro.Common.Security;
using Microsoft.Win32;
using Xunit;

namespace RalneRo.Tests
{
    public class EsellerateTests : IDisposable
    {
        private const string DateKey = "PRODUCT_DATE_KEY_PLACEHOLDER";
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own GUID-suffixed
        /// subkey and tests cannot see each other's records.
        /// </summary>
        private readonly string path = @"Software\LicenceTest" + Guid.NewGuid().ToString("N");
        private readonly Publisher publisher;

        public EsellerateTests()
        {
            publisher = new Publisher
            {
                RegistryPath = path, RegistryKeyName = "Serial", InstallDateKey = "FirstRun",
                NumberOfTrialDays = 30, WebDll = "eWebClient.dll", ProductName = "Product"
            };
        }

        public void Dispose()
        {
            // The false argument means a test that never created the subkey does not throw here.
            Registry.CurrentUser.DeleteSubKeyTree(path, false);
        }

        private void SetFirstRun(DateTime date)
        {
            // Writes a record shaped like the one the validator writes: a prefix in angle
            // brackets, then the date in invariant culture, encrypted with DateKey. An
            // invariant-culture date keeps the text the same on any machine locale.
            RegistryManager.SaveSetting("FirstRun", path, EncDec.Encrypt("<user>" + date.ToString(CultureInfo.InvariantCulture), DateKey));
        }

        // Runs action, closing the modal message box it shows; returns the box's caption and text.
        private static string CloseMessageBox(Action action)
        {
            string shown = null;
            // A Windows Forms timer ticks on the message loop, and the modal box's own loop pumps
            // it while action is blocked.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // If the form has no such private field, only the caption and ": " are
                    // returned.
                    var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    shown = form.Text + ": " + (text == null ? null : text.GetValue(form));
                    // Stopping before Close keeps a later tick from catching another form.
                    timer.Stop();
                    form.Close();
                    return;
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            // Null if action returned without showing any form.
            return shown;
        }

        [Fact]
        public void TrialCountsDownFromTheRecordedFirstRunAndStopsAtZero()
        {
            var validator = new EsellerValidator(publisher);
            // The first call records the first run, so a fresh trial has all 30 days.
            Assert.Equal(30, validator.GetTrialDaysLeft());
            var firstRun = EncDec.Decrypt(RegistryManager.GetSetting("FirstRun", path, ""), DateKey);
            Assert.StartsWith("<" + Environment.UserName + ">", firstRun);
            // A second call must not rewrite the record, so the decrypted text stays the same.
            Assert.Equal(30, validator.GetTrialDaysLeft());
            Assert.Equal(firstRun, EncDec.Decrypt(RegistryManager.GetSetting("FirstRun", path, ""), DateKey));

            SetFirstRun(DateTime.Now.AddDays(-10));
            // First run 10 days ago: 30 - 10 = 20 days left.
            Assert.Equal(20, validator.GetTrialDaysLeft());
            SetFirstRun(DateTime.Now.AddDays(-45));
            // First run 45 days ago: 30 - 45 is negative and is reported as 0.
            Assert.Equal(0, validator.GetTrialDaysLeft());
        }

        [Fact]
        public void ValidateWithoutSerialRecordsFirstRunAndFails()
        {
            Assert.False(new EsellerValidator(publisher).Validate());
            Assert.NotEqual("", RegistryManager.GetSetting("FirstRun", path, ""));
            Assert.Equal("", RegistryManager.GetSetting("Serial", path, ""));
        }

        [Fact]
        public void RefusedActivationShowsTheMessageAndStoresNothing()
        {
            var validator = new EsellerValidator(publisher);
            var shown = CloseMessageBox(() => validator.Activate("1234-5678-9012"));
            Assert.StartsWith("Error: Product activation for Product failed.  Our server", shown);
            Assert.Equal("", RegistryManager.GetSetting("Serial", path, ""));
            Assert.False(validator.Validate());
        }

        [Fact]
        public void UnpaidPurchaseShowsTheMessageAndStoresNothing()
        {
            var shown = CloseMessageBox(() => new EsellerValidator(publisher).BuyProduct());
            Assert.StartsWith("Error: Purchase not sucessfull", shown);
            Assert.Equal("", RegistryManager.GetSetting("Serial", path, ""));
        }
    }
}
