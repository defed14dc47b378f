namespace RalneRo.API.Interfaces
{
  using System;
  using System.Drawing.Imaging;
  using System.Windows.Forms;

  using RalneRo.API.Classes;

  /// <summary>
  /// Interface to create contacts
  /// </summary>
  public interface IContactFactory
  {
    #region Methods
    /// <summary>
    /// Creates the contact.
    /// </summary>
    /// <param name="dataSourcePlugin">The data source plugin.</param>
    /// <param name="pluginUniqueId">The plugin unique id.</param>
    ///<param name="type">Contacttype</param>
    /// <returns>New Contact created</returns>
    [Obsolete]
    IContact CreateContact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId, ContactType type);

    /// <summary>
    /// Creates a group contact.
    /// </summary>
    /// <param name="dataSourcePlugin">The data source plugin.</param>
    /// <param name="pluginUniqueId">The plugin unique id.</param>
    /// <returns></returns>
    IGroupContact CreateGroupContact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId);
    
    /// <summary>
    /// Creates a company contact.
    /// </summary>
    /// <param name="dataSourcePlugin">The data source plugin.</param>
    /// <param name="pluginUniqueId">The plugin unique id.</param>
    /// <returns></returns>
    IGroupContact CreateCompanyContact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId);

    /// <summary>
    /// Creates a person contact.
    /// </summary>
    /// <param name="dataSourcePlugin">The data source plugin.</param>
    /// <param name="pluginUniqueId">The plugin unique id.</param>
    /// <returns></returns>
    IPersonContact CreatePersonContact(DataSourcePlugin dataSourcePlugin, string pluginUniqueId);
    #endregion
  }
}
