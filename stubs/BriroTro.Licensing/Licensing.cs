// Stand-in for the maker's licensing library (BriroTro.Licensing and BriroTro.Licensing.Winforms),
// shared by the VismaSPCS and Solvenex plugins: it always refuses. No licence is ever found, so the
// state is None, and the register box never activates.
using System;
using System.Windows.Forms;

namespace BriroTro.Licensing
{
    public enum LicenseState { None, Trial, TrialPeriodExpired, Purchased, PurchasedLicenseExpired }
}

namespace BriroTro.Licensing.Winforms
{
    using BriroTro.Licensing;

    public static class Licensing
    {
        private static string _applicationKey;

        public static void SetApplicationKey(string key)
        {
            _applicationKey = key;
        }

        public static LicenseState GetLicenseState()
        {
            return LicenseState.None;
        }

        public static int GetTrialDaysLeft()
        {
            return 0;
        }
    }

    public class RegisterForm : UserControl
    {
        public event EventHandler SoftwareActivated;

        public string PurchaseUrl { get; set; }

        public RegisterForm()
        {
            Controls.Add(new Label { Text = "Ingen licens kan aktiveras.", Dock = DockStyle.Fill });
        }
    }
}
