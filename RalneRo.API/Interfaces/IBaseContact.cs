namespace RalneRo.API.Interfaces
{
  using System.Collections.Generic;
  using System.Drawing;
  using RalneRo.API.Classes;
  using RalneRo.API.Classes.ContactItems;

  /// <summary>
  /// Contact that contains of a person, a group or a sub company.
  /// </summary>
  public interface IBaseContact
  {
    /// <summary>
    /// Items: Could be Phonenumber, Mail, Url
    /// </summary>
    ISet<ContactItem> Items { get; }

    /// <summary>
    /// Id of the Plugin
    /// </summary>
    string PluginId { get; }

    /// <summary>
    /// The unique Id of the Contact inside the Plugin
    /// </summary>
    string PluginContactId { get; }

    /// <summary>
    /// Name of the Contact. Must be unique.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Image (Picture) of the Contact
    /// </summary>
    Image Image { get; set; }

    /// <summary>
    /// Custom properties
    /// </summary>
    IDictionary<string, object> CustomProperties { get; }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    ContactType ContactType { get; }
  }
}
