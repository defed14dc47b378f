namespace RalneRo.API.Util
{
  using System.Configuration;

  /// <summary>
  /// Base of the plugins' user settings. Mono's settings file writes a setting that still holds
  /// its default value as empty, so a plugin's first Save (after its one-time upgrade) would
  /// blank every default: each setting is given its own value before it is saved.
  /// </summary>
  public abstract class PluginSettings : ApplicationSettingsBase
  {
    public override void Save()
    {
      foreach (SettingsProperty property in Properties)
        this[property.Name] = this[property.Name];
      base.Save();
    }
  }
}
