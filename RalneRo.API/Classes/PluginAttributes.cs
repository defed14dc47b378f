/*
 * An attribute carrying a plugin's id, display name and engine version. DataSourcePlugin reads it
 * through Of to answer ID and Name.
 */
namespace RalneRo.API.Classes
{
  using System;

  /// <summary>
  /// Names a plugin and the engine version it is written for.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class PluginAttributes : Attribute
  {
    public PluginAttributes(string id, string name, string engine)
    {
      Id = id;
      Name = name;
      Engine = new Version(engine);
    }

    public string Id { get; private set; }

    public string Name { get; private set; }

    public Version Engine { get; private set; }

    internal static PluginAttributes Of(object plugin)
    {
      // Returns null when the plugin's own class lacks the attribute. An attribute on a base class
      // is not found.
      return (PluginAttributes)GetCustomAttribute(plugin.GetType(), typeof(PluginAttributes), false);
    }
  }
}
