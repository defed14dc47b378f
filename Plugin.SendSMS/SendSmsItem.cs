/*
 * A phone contact item that, when opened, hands itself to the callback it was built with, so the
 * plugin can show the send form for its number and contact name.
 */
using System;
using System.Reflection;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;

namespace Plugin.SendSMS
{
	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class SendSmsItem : RalneRo.API.Classes.ContactItems.Phone
	{
		public SendSmsItem(IContact contact, string value, FlagTypes flags, Callback callback)
			: base(value, flags)
		{
			_contact = contact;
			_callback = callback;
		}
		public string Name
		{
			get { return _contact.Name; }
		}
		public override float Sort
		{
			get { return 102; }
		}
		public override System.Drawing.Image Image
		{
			get { return RalneRo.API.Resources.sms; }
		}
		public override void Open()
		{
			// With no callback, opening does nothing.
			if (_callback != null)
				_callback.Invoke(this);
		}
		public override string Action
		{
			get { return String.Format(LanguageUtil.Language.GetLocalizedString("Action_SendSMS"), this.FlagString); }
		}
		/// <summary>
		/// Two items are equal when PhoneNumberUtil judges their numbers equal, whatever their
		/// contacts.
		/// </summary>
		public override bool Equals(object other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			var phone = other as SendSmsItem;
			if (phone == null) return false;
			return PhoneNumberUtil.EqualPhoneNumbers(phone.Value, Value);
		}
		public override int GetHashCode()
		{
			// Uses the cleaned number, in step with Equals comparing numbers rather than raw
			// strings.
			return typeof(SendSmsItem).GetHashCode() + 27 * PhoneNumberUtil.CleanNumber(Value).GetHashCode();
		}

		public delegate void Callback(SendSmsItem contactItem);

		private readonly IContact _contact;
		private readonly Callback _callback;
	}
}
