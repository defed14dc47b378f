namespace RalneRo.API.Classes
{
  using System.Collections.Generic;
  using System.Windows.Forms;
  using RalneRo.API.Classes.ContactItems;
  using RalneRo.API.Interfaces;

  /// <summary>
  /// Base class of the plugins that load contacts.
  /// </summary>
  public abstract class DataSourcePlugin
  {
    private ShowMessageDelegate _showMessage;
    private readonly List<string> _keptMessages = new List<string>();

    public string ID
    {
      get { return PluginAttributes.Of(this).Id; }
    }

    public string Name
    {
      get { return PluginAttributes.Of(this).Name; }
    }

    public void SetShowMessageHandler(ShowMessageDelegate showMessage)
    {
      _showMessage = showMessage;
      foreach (var message in _keptMessages)
        _showMessage(message, null);
      _keptMessages.Clear();
    }

    /// <summary>
    /// A message given before the program has set its handler (as in a constructor) is kept and
    /// shown when the handler is set.
    /// </summary>
    protected void ShowMessage(string message)
    {
      if (_showMessage != null)
        _showMessage(message, null);
      else
        _keptMessages.Add(message);
    }

    public abstract void Initialize();

    public abstract void SaveSettings();

    public abstract void ReloadSettings();

    public abstract void Dispose();

    public abstract Control GetSettingsForm();

    /// <summary>
    /// All contacts of the data source; null when it can't be reached.
    /// </summary>
    public virtual ISet<IContact> LoadCachedContacts()
    {
      return null;
    }

    public virtual MenuCommand[] GetMenuCommands(IContact contact)
    {
      return null;
    }

    public virtual ContactItem[] GetExtraContactItems(IContact contact)
    {
      return null;
    }

    public virtual bool SupportsNewContacts
    {
      get { return false; }
    }

    public virtual bool SupportsGroups
    {
      get { return false; }
    }

    public virtual string[] IncompatibleList
    {
      get { return null; }
    }
  }
}
