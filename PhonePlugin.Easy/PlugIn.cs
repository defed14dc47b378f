/*
 * Connects the host application's phone plugin interface to EasyApi. Outgoing calls are dialled by
 * opening a tel: URI after normalising the number, rewriting a leading international form of the
 * default country code and applying an external-line prefix. Incoming messages from the loopback
 * listener are sorted by marker into show-contact, logged-incoming or default incoming events.
 * Initialize and Dispose own the single EasyApi instance.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using RalneRo.API.Classes;
using RalneRo.API.Util;
using PhonePlugin.Easy;
using Exception = System.Exception;

namespace PhonePlugin.Easy
{
    [PluginAttributes("easy", "Easy", "0.9")]
    public class PlugIn : RalneRo.API.Classes.PhonePlugin
    {
        private EasyApi _easyApi;

        public override void Call(string number)
        {
            // Keeps only digits, '.' and '+'; e.g. "+49 (30) 1234" becomes "+49301234".
            number = Regex.Replace(number, @"[^.0-9+]", "");

            // Only numbers written with "00" followed by the default country code are rewritten;
            // with code 49, "0049301234" becomes "0301234", dropping the 00 and the code and
            // adding a trunk 0.
            if (PhoneUtil.DefaultCountryCode != null && number.StartsWith("00" + PhoneUtil.DefaultCountryCode))
            {
                if (string.IsNullOrEmpty(Properties.Settings.Default.CountryCodeReplacement))
                {
                    // For code 39 no 0 is added, so "003906123" becomes "06123".
                    if (PhoneUtil.DefaultCountryCode == 39)
                    {
                        number = number.Substring(PhoneUtil.DefaultCountryCode.ToString().Length + 2);
                    }
                    else
                    {
                        number = @"0" + number.Substring(PhoneUtil.DefaultCountryCode.ToString().Length + 2);
                    }
                }
                else
                {
                    // A configured replacement takes the place of the 00 and country code, e.g.
                    // "9" turns "004930123" into "930123".
                    number = Properties.Settings.Default.CountryCodeReplacement +
                             number.Substring(PhoneUtil.DefaultCountryCode.ToString().Length + 2);
                }
            }

            // The dialled and logged strings are built the same way, with spaces removed and the
            // external prefix applied; the same string fills all three PhoneEventArgs fields.
            DesktopUtil.Open(string.Format("tel:{0}", AddPrefix(number.Replace(" ", ""))));

            String s = AddPrefix(number.Replace(" ", ""));

            FireEventLogOutgoing(this, new PhoneEventArgs(s, s, s));
        }

        /// <summary>
        /// When PrefixExtern is set, all digits of the number are read as one long, and the prefix
        /// is added only outside the range PrefixExceptionStart to PrefixExceptionStop. E.g. prefix
        /// "0" and range 100–999: "250" stays as it is, while "0301234" (301234) becomes
        /// "00301234". A number with no digits, or with too many to fit in a long, makes long.Parse
        /// throw.
        /// </summary>
        private string AddPrefix(string number)
        {
            if (Properties.Settings.Default.PrefixExtern.Trim().Length > 0)
            {
                long digits = long.Parse(Regex.Replace(number, @"\D", ""));

                if (digits < Properties.Settings.Default.PrefixExceptionStart ||
                    digits > Properties.Settings.Default.PrefixExceptionStop)
                {
                    return Properties.Settings.Default.PrefixExtern.Trim() + number;
                }
            }

            return number;
        }

        public override void Answer(String callId)
        {
            
        }

        public override void HangUp(String callId)
        {

        }

        public override event PhoneEventHandler Incoming;
        public override event PhoneEventHandler Outgoing;
        public override event PhoneEventHandler Missed;
        public override event PhoneEventHandler Connected;
        public override event PhoneEventHandler Disconnected;
        public override event PhoneEventHandler OffHook;
        public override event PhoneEventHandler OnHook;
        public override event PhoneEventHandler PickedUpByGroup;

        /// <summary>
        /// Any earlier EasyApi is closed and disposed before a new one listens on loopback port
        /// 8089, so Initialize can be called more than once.
        /// </summary>
        public override void Initialize()
        {
            if (_easyApi != null)
            {
                _easyApi.Close();
                _easyApi.Dispose();
            }

            _easyApi = new EasyApi(IPAddress.Parse("127.0.0.1"), 8089);
            _easyApi.Incoming += EasyApiIncomingMessageHandler;
        }

        private void EasyApiIncomingMessageHandler(object sender, EasyApi.BeldelinEventArgs e)
        {
            const string showContactCall = "/SHOWCONTACT";
            const string incomingCall = "/INCOMINGCALL";

            // Decodes "%2B" in either case to '+'. The "/SHOWCONTACT" marker is checked before
            // "/INCOMINGCALL", and the text before the marker becomes the number; e.g.
            // "%2B49301234/SHOWCONTACT" gives "+49301234".
            e.CallId = e.CallId.Replace("%2B", "+").Replace("%2b", "+");
            int find = e.CallId.IndexOf(showContactCall, StringComparison.Ordinal);

            if (find > -1)
            {
                e.CallId = e.CallId.Substring(0, find);

                FireEventIncomingShowContact(this, new PhoneEventArgs(e.CallId, e.CallId, e.CallId, true));
                return;
            }

            find = e.CallId.IndexOf(incomingCall, StringComparison.Ordinal);

            if (find > -1)
            {
                e.CallId = e.CallId.Substring(0, find);

                FireEventLogIncoming(this, new PhoneEventArgs(e.CallId, e.CallId, e.CallId, false));
                return;
            }

            // Messages with neither marker are passed on only when this plugin's own Incoming
            // event has subscribers.
            if (Incoming != null)
            {
                FireEventDefaultIncoming(this, new PhoneEventArgs(e.CallId, e.CallId, e.CallId, false));
            }
        }

        public override void SaveSettings()
        {
            // dummy code
        }

        public override void ReloadSettings()
        {
            // dummy code
        }

        /// <summary>
        /// Stops the listener thread and socket that Initialize started.
        /// </summary>
        public override void Dispose()
        {
            if (_easyApi != null)
            {
                _easyApi.Close();
                _easyApi.Dispose();
            }
        }
    }
}
