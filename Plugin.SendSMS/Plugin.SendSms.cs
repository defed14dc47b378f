/*
 * Adds a send-SMS entry for each mobile number of a contact and sends the typed text through the
 * web service client on a background thread. Opening an entry shows SendSmsForm, whose submit
 * reaches SendSmsCallback; that starts DoSendSms, which normalizes both numbers, submits the
 * message, polls its status and reports the result through ShowMessage. Only the latest send
 * thread is kept, and a new send or Dispose aborts it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using RalneRo.API;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using Plugin.SendSMS.Service;
using Plugin.SendSMS.Properties;
using System.Threading;
using System.Windows.Forms;

namespace Plugin.SendSMS
{
	[PluginAttributes("sendsms", "SMS", "0.9")]
	public class SendSMS : DataSourcePlugin
	{
		private Thread _sendThread;

		public SendSMS()
		{
			// Settings.Upgrade runs only while CallUpgrade is set; clearing and saving the flag
			// keeps later constructions from running it again.
			if (Settings.Default.CallUpgrade)
			{
				Settings.Default.Upgrade();
				Settings.Default.CallUpgrade = false;
				Settings.Default.Save();
			}
		}

		private void SendCallback(SendSmsItem contactItem)
		{
			var form = new SendSmsForm(contactItem, SendSmsCallback);
			form.Show();
		}

		private void SendSmsCallback(string number, string message)
		{
			var info = new SmsInfo {Number = number, Message = message};
			// Aborting the running send first means only one message is submitted or polled at a
			// time; DoSendSms keeps that abort out of its failure message.
			if (_sendThread != null && _sendThread.IsAlive)
			{
				_sendThread.Abort();
			}
			_sendThread = new Thread(DoSendSms);
			_sendThread.Start(info);
		}

		private string CleanNumber(string input)
		{
			var output = input;

			// The "00" test must come before "0", or an international prefix would get the default
			// country code. Example: "+46 70-12" loses "+" to give "46 70-12", then every
			// non-digit goes, giving "467012"; a leading single "0" is replaced by
			// PhoneUtil.DefaultCountryCode.
			if (output.StartsWith("00"))
				output = output.Substring(2);
			else if (output.StartsWith("+"))
				output = output.Substring(1);
			else if (output.StartsWith("0"))
				output = PhoneUtil.DefaultCountryCode + output.Substring(1);

			return Regex.Replace(output, @"\D", "");
		}

		private void DoSendSms(object data)
		{
			if (!(data is SmsInfo)) return;

			var smsInfo = (SmsInfo) data;
			var sender = Settings.Default.Sender;
			// Only a sender made of digits, spaces, parentheses, dash variants and an optional
			// leading "+" is normalized like a number; any other sender passes unchanged.
			if (Regex.IsMatch(sender, @"^\+?[0-9\s()\u002D\u2010\u2011\u2012\u2013\u2014\u2015\uFF0D]+$"))
				sender = CleanNumber(Settings.Default.Sender);

			var number = CleanNumber(smsInfo.Number);

			var sendSms = new sendSms();
			try
			{
				// Line breaks become "%0a" before sending; the returned reference is what status
				// polls.
				var refNo = sendSms.sms(Settings.Default.Account, Common.UnprotectPassword(Settings.Default.Password),
				                                       number, sender,
				                                       smsInfo.Message.Replace("\r\n", "%0a"), Settings.Default.Priority.ToString());

				// Status 22 and the codes 4, 30, 100 and 101 stop with their own message, 0, 10,
				// 11 and 21 keep waiting, and any other code stops with the general failure. After
				// the 61st one-second wait i is 61, so polling gives up after about a minute.
				var i = 0;
				while (true)
				{
					var status = sendSms.status(refNo);
					if (status == "22")
					{
						ShowMessage("SMS till " + smsInfo.Number + " har kommit fram till mottagaren.");
						break;
					}
					if (status == "4" || status == "30" || status == "100")
					{
						ShowMessage("Ditt saldo för att skicka SMS saknar täckning.");
						break;
					}
					if (status != "0" && status != "10" && status != "11" && status != "21")
					{
						if (status == "101")
						{
							ShowMessage("Felaktiga kontouppgifter. Kontrollera dina inställningar.");
							break;
						}

						ShowMessage("Det gick inte skicka SMS till mottagare " + smsInfo.Number);
						break;
					}

					Thread.Sleep(1000);

					i++;
					if (i <= 60) continue;
				
					ShowMessage("Det gick inte skicka SMS till mottagare " + smsInfo.Number);
					break;
				}
			}
			catch (Exception ex) when (!(ex is ThreadAbortException))
			{
				// An unreadable password or an unreachable service ends the send with its message.
				ShowMessage("Det gick inte skicka SMS till mottagare " + smsInfo.Number);
			}
			finally
			{
				sendSms.Dispose();
			}
		}

		public override ContactItem[] GetExtraContactItems(IContact contact)
		{
			var contactItems = new List<ContactItem>();
			foreach (var contactItem in contact.Items)
			{
				if (contactItem is PhoneMobile)
					contactItems.Add(new SendSmsItem(contact, contactItem.Value, ContactItem.FlagTypes.None, SendCallback));
			}
			return contactItems.ToArray();
		}

		public override void Initialize()
		{
		}

		public override System.Windows.Forms.Control GetSettingsForm()
		{
			return new SettingsForm();
		}

		public override void SaveSettings()
		{
			Settings.Default.Save();
		}

		public override void ReloadSettings()
		{
			Settings.Default.Reload();
		}

		public override void Dispose()
		{
			if (_sendThread != null && _sendThread.IsAlive)
			{
				_sendThread.Abort();
			}
		}
	}

	/// <summary>
	/// Carries both values into the send thread, whose start method takes a single object.
	/// </summary>
	class SmsInfo
	{
		public string Number;
		public string Message;
	}

	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	internal static class Common
	{
		/// <summary>
		/// Protect and Unprotect must agree on Unicode encoding and CurrentUser scope, so a stored
		/// password opens only for the same Windows user.
		/// </summary>
		public static string ProtectPassword(string password)
		{
			var bytes = Encoding.Unicode.GetBytes(password);
			var protectedData = ProtectedData.Protect(bytes, null, DataProtectionScope.CurrentUser);
			return Convert.ToBase64String(protectedData);
		}
		public static string UnprotectPassword(string protectedPassword)
		{
			var protectedData = Convert.FromBase64String(protectedPassword);
			var bytes = ProtectedData.Unprotect(protectedData, null, DataProtectionScope.CurrentUser);
			return Encoding.Unicode.GetString(bytes);
		}

		public static string ConvertToIso8859(string input)
		{
			var iso8859 = Encoding.GetEncoding("ISO-8859-1");
			var utf8 = Encoding.UTF8;
			return iso8859.GetString(Encoding.Convert(utf8, iso8859, utf8.GetBytes(input)));
		}
	}
}
