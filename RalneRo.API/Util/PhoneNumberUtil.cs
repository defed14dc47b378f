namespace RalneRo.API.Util
{
  using System.Text.RegularExpressions;

  public static class PhoneNumberUtil
  {
    /// <summary>
    /// Keeps the digits and a leading "+": "+46 70-12 34" gives "+46701234".
    /// </summary>
    public static string CleanNumber(string number)
    {
      if (number == null)
        return "";
      string digits = Regex.Replace(number, @"\D", "");
      return number.TrimStart().StartsWith("+") ? "+" + digits : digits;
    }

    /// <summary>
    /// True when both are one number: "0701", "00CC701" and "+CC701" are the same number when
    /// CC is the default country code; without one, "0701" equals any "+CC701".
    /// </summary>
    public static bool EqualPhoneNumbers(string number1, string number2)
    {
      string a = International(CleanNumber(number1));
      string b = International(CleanNumber(number2));
      if (a.Length == 0 || b.Length == 0)
        return false;
      if (a == b)
        return true;
      return NationalMatch(a, b) || NationalMatch(b, a);
    }

    private static string International(string number)
    {
      if (number.StartsWith("00"))
        return "+" + number.Substring(2);
      if (number.StartsWith("0") && PhoneUtil.DefaultCountryCode.HasValue)
        return "+" + PhoneUtil.DefaultCountryCode + number.Substring(1);
      return number;
    }

    // "0701" against "+CC701", with a country code of one to three digits
    private static bool NationalMatch(string national, string international)
    {
      if (!national.StartsWith("0") || !international.StartsWith("+"))
        return false;
      string rest = national.Substring(1);
      int codeLength = international.Length - 1 - rest.Length;
      return codeLength >= 1 && codeLength <= 3 && international.EndsWith(rest);
    }
  }
}
