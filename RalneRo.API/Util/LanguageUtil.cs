namespace RalneRo.API.Util
{
  using RalneRo.UI.Localization;

  /// <summary>
  /// The program's own text table, for plugins and items that show its texts.
  /// </summary>
  public static class LanguageUtil
  {
    private static Language _language;

    public static Language Language
    {
      get
      {
        if (_language == null)
          _language = new Language("RalneRo.UI.Localization.Localization", typeof(Localization).Assembly);
        return _language;
      }
    }
  }
}
