/*
 * Models a contact's entries as subclasses of one abstract item that holds a value and a set of
 * flags. Each subclass fixes its menu text, its place in the sort order and what opening it does.
 * The action text is a localized format string into which the item's Home, Work and Primary flags
 * are inserted. Equality and hashing depend on the runtime type and the value, so items can be
 * kept in sets without repeats, and the comparer orders a list by Sort and then by value.
 */
namespace RalneRo.API.Classes.ContactItems
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using RalneRo.API.Interfaces;
  using RalneRo.API.Util;

  /// <summary>
  /// One entry of a contact: a number, an address, a mail or web address.
  /// </summary>
  public abstract class ContactItem : IContactItem
  {
    /// <summary>
    /// Bit values, so flags combine with OR, e.g. Home | Primary = 5.
    /// </summary>
    [Flags]
    public enum FlagTypes
    {
      None = 0,
      Home = 1,
      Work = 2,
      Primary = 4,
      Preferred = 8,
      Telephone = 16,
      Private = 32,
      Other = 64
    }

    protected ContactItem(string value, FlagTypes flags)
    {
      Value = value;
      Flags = flags;
    }

    public string Value { get; private set; }

    public FlagTypes Flags { get; set; }

    public virtual string FormattedValue
    {
      get { return Value; }
    }

    public abstract string Action { get; }

    public abstract float Sort { get; }

    public virtual Image Image
    {
      get { return null; }
    }

    public abstract void Open();

    /// <summary>
    /// The item's flags that have a text, as " (home, work)", or empty.
    /// </summary>
    protected string FlagString
    {
      get
      {
        var texts = new List<string>();
        // Only these three flags get a text. With Flags = Home | Preferred, only "Flag_Home" is
        // looked up, giving " (" + that text + ")".
        foreach (FlagTypes flag in new[] { FlagTypes.Home, FlagTypes.Work, FlagTypes.Primary })
        {
          // True only when every bit of the single flag is set in Flags.
          if ((Flags & flag) == flag)
            texts.Add(LanguageUtil.Language.GetLocalizedString("Flag_" + flag));
        }
        return texts.Count == 0 ? "" : " (" + string.Join(", ", texts.ToArray()) + ")";
      }
    }

    /// <summary>
    /// The localized text for key is used as a format string; its {0} receives FlagString, which
    /// may be empty.
    /// </summary>
    protected string ActionText(string key)
    {
      return string.Format(LanguageUtil.Language.GetLocalizedString(key), FlagString);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj)) return true;
      // The exact runtime type must match, so a Phone and a PhoneMobile with the same Value are
      // never equal. Values are compared ordinally with ==.
      return obj != null && obj.GetType() == GetType() && ((ContactItem)obj).Value == Value;
    }

    public override int GetHashCode()
    {
      // Consistent with Equals: type plus value. A null Value hashes as the empty string.
      return GetType().GetHashCode() + 27 * (Value ?? "").GetHashCode();
    }
  }

  public class Phone : ContactItem
  {
    public Phone(string value, FlagTypes flags) : base(value, flags) { }

    public override string Action
    {
      get { return ActionText("Action_Phone"); }
    }

    public override float Sort
    {
      get { return 1; }
    }

    public override void Open()
    {
      PhoneUtil.Call(Value);
    }

    /// <summary>
    /// Numbers are equal when they are one phone number, however written.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj)) return true;
      return obj != null && obj.GetType() == GetType() && PhoneNumberUtil.EqualPhoneNumbers(((Phone)obj).Value, Value);
    }

    public override int GetHashCode()
    {
      // The hash uses CleanNumber(Value), not the raw text. Numbers that EqualPhoneNumbers treats
      // as equal must clean to the same text, or sets will keep both.
      return GetType().GetHashCode() + 27 * PhoneNumberUtil.CleanNumber(Value).GetHashCode();
    }
  }

  public class PhoneMobile : Phone
  {
    public PhoneMobile(string value, FlagTypes flags) : base(value, flags) { }

    public override string Action
    {
      get { return ActionText("Action_PhoneMobile"); }
    }

    public override float Sort
    {
      // Mobile numbers sort right after other phones (2) and ahead of Email (3).
      get { return 2; }
    }
  }

  public class Email : ContactItem
  {
    public Email(string value, FlagTypes flags) : base(value, flags) { }

    public override string Action
    {
      get { return ActionText("Action_Email"); }
    }

    public override float Sort
    {
      get { return 3; }
    }

    public override void Open()
    {
      DesktopUtil.Open("mailto:" + Value);
    }
  }

  public class Www : ContactItem
  {
    public Www(string value, FlagTypes flags) : base(value, flags) { }

    public override string Action
    {
      get { return ActionText("Action_Www"); }
    }

    public override float Sort
    {
      get { return 4; }
    }

    public override void Open()
    {
      DesktopUtil.Open(Value.Contains("://") ? Value : "http://" + Value);
    }
  }

  public class Address : ContactItem
  {
    public Address(string value, FlagTypes flags) : base(value, flags) { }

    public override string Action
    {
      get { return ActionText("Action_Address"); }
    }

    public override float Sort
    {
      get { return 5; }
    }

    public override void Open()
    {
      // "\r\n" is replaced before "\n" so no stray "\r" is left. "Street 1\r\nTown" becomes
      // "Street 1, Town" and is then escaped into the query.
      DesktopUtil.Open("http://maps.google.com/maps?q=" + Uri.EscapeDataString(Value.Replace("\r\n", ", ").Replace("\n", ", ")));
    }
  }

  /// <summary>
  /// Orders items by their Sort, then by value.
  /// </summary>
  public class ContactItemComparer : IComparer<ContactItem>
  {
    public int Compare(ContactItem x, ContactItem y)
    {
      int result = x.Sort.CompareTo(y.Sort);
      // Lower Sort comes first (phone 1 up to address 5), and ties are ordered by ordinal Value. A
      // null x or y throws NullReferenceException.
      return result != 0 ? result : string.CompareOrdinal(x.Value, y.Value);
    }
  }
}
