/*
 * The three factory methods all build the same private Contact class, which implements both
 * IPersonContact and IGroupContact. They differ only in the ContactType they set, and companies
 * are returned as IGroupContact.
 */
namespace RalneRo.API.Util.Factories
{
  using System.Collections.Generic;
  using System.Drawing;
  using RalneRo.API.Classes;
  using RalneRo.API.Classes.ContactItems;
  using RalneRo.API.Interfaces;

  /// <summary>
  /// Creates the contacts that the data-source plugins fill.
  /// </summary>
  public static class ContactFactory
  {
    public static IPersonContact CreatePersonContact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId)
    {
      return new Contact(dataSourcePlugin, pluginUniqueId, ContactType.Person);
    }

    public static IGroupContact CreateGroupContact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId)
    {
      return new Contact(dataSourcePlugin, pluginUniqueId, ContactType.Group);
    }

    public static IGroupContact CreateCompanyContact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId)
    {
      return new Contact(dataSourcePlugin, pluginUniqueId, ContactType.Company);
    }

    private class Contact : IPersonContact, IGroupContact
    {
      public Contact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId, ContactType contactType)
      {
        // Only the plugin's ID is kept, not the plugin. A null dataSourcePlugin throws
        // NullReferenceException here.
        PluginId = dataSourcePlugin.ID;
        PluginContactId = pluginUniqueId;
        ContactType = contactType;
        // A HashSet keeps one copy of items that ContactItem.Equals treats as equal. A Phone and a
        // PhoneMobile with the same value are both kept, because their types differ.
        Items = new HashSet<ContactItem>();
        SubContacts = new HashSet<IContact>();
        CustomProperties = new Dictionary<string, object>();
      }

      /// <summary>
      /// The collections are created once in the constructor. Callers change their contents, never
      /// replace them.
      /// </summary>
      public ISet<ContactItem> Items { get; private set; }
      public ISet<IContact> SubContacts { get; private set; }
      public IDictionary<string, object> CustomProperties { get; private set; }
      public string PluginId { get; private set; }
      public string PluginContactId { get; private set; }
      public ContactType ContactType { get; private set; }
      public string Name { get; set; }
      public Image Image { get; set; }
      public string FirstName { get; set; }
      public string LastName { get; set; }
      public string Title { get; set; }
      public string Division { get; set; }
      public string Company { get; set; }
    }
  }
}
