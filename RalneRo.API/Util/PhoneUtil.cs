namespace RalneRo.API.Util
{
  /// <summary>
  /// Gives plugins the program's phone: dialling and the user's country code.
  /// </summary>
  public static class PhoneUtil
  {
    public interface IPhoneManager
    {
      void Call(string number);

      int? DefaultCountryCode { get; }
    }

    private static IPhoneManager _phoneManager;

    public static void SetPhoneManager(IPhoneManager phoneManager)
    {
      _phoneManager = phoneManager;
    }

    public static int? DefaultCountryCode
    {
      get { return _phoneManager == null ? null : _phoneManager.DefaultCountryCode; }
    }

    public static void Call(string number)
    {
      _phoneManager.Call(number);
    }
  }
}
