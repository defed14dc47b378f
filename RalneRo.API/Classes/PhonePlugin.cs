/*
 * Base class for phone plugins. The host fills in a message callback, calls the abstract
 * call-control and settings methods, and listens to the abstract call-state events. It also
 * listens to four logging and display events that subclasses raise through the protected Fire
 * helpers.
 */
namespace RalneRo.API.Classes
{
  /// <summary>
  /// Base class of the plugins that connect a phone.
  /// </summary>
  public abstract class PhonePlugin
  {
    private ShowMessageDelegate _showMessage;

    public string ID
    {
      // ID and Name are read from PluginAttributes.Of(this) on every access, not stored.
      get { return PluginAttributes.Of(this).Id; }
    }

    public string Name
    {
      get { return PluginAttributes.Of(this).Name; }
    }

    public void SetShowMessageHandler(ShowMessageDelegate showMessage)
    {
      _showMessage = showMessage;
    }

    protected void ShowMessage(string message)
    {
      // Does nothing until SetShowMessageHandler has been called. The handler gets the message and
      // null as its second argument.
      if (_showMessage != null)
        _showMessage(message, null);
    }

    public abstract void Call(string number);

    public abstract void Answer(string callId);

    public abstract void HangUp(string callId);

    public abstract void Initialize();

    public abstract void SaveSettings();

    public abstract void ReloadSettings();

    public abstract void Dispose();

    /// <summary>
    /// Each plugin implements these call-state events itself. The four events below are declared
    /// here and raised only through the Fire methods.
    /// </summary>
    public abstract event PhoneEventHandler Incoming;
    public abstract event PhoneEventHandler Outgoing;
    public abstract event PhoneEventHandler Missed;
    public abstract event PhoneEventHandler Connected;
    public abstract event PhoneEventHandler Disconnected;
    public abstract event PhoneEventHandler OffHook;
    public abstract event PhoneEventHandler OnHook;
    public abstract event PhoneEventHandler PickedUpByGroup;

    public event PhoneEventHandler LogOutgoing;
    public event PhoneEventHandler LogIncoming;
    public event PhoneEventHandler IncomingShowContact;
    public event PhoneEventHandler DefaultIncoming;

    /// <summary>
    /// Each Fire method checks for subscribers first, so raising an event with no listeners is a
    /// no-op.
    /// </summary>
    protected void FireEventLogOutgoing(object sender, PhoneEventArgs e)
    {
      if (LogOutgoing != null)
        LogOutgoing(sender, e);
    }

    protected void FireEventLogIncoming(object sender, PhoneEventArgs e)
    {
      if (LogIncoming != null)
        LogIncoming(sender, e);
    }

    protected void FireEventIncomingShowContact(object sender, PhoneEventArgs e)
    {
      if (IncomingShowContact != null)
        IncomingShowContact(sender, e);
    }

    protected void FireEventDefaultIncoming(object sender, PhoneEventArgs e)
    {
      if (DefaultIncoming != null)
        DefaultIncoming(sender, e);
    }
  }
}
