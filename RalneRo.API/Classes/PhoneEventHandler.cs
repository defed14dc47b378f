namespace RalneRo.API.Classes
{
  /// <summary>
  /// Event that will be shown if you've got a call
  /// </summary>
  /// <param name="sender">Sender of the event</param>
  /// <param name="e">Eventargs</param>
  public delegate void PhoneEventHandler(object sender, PhoneEventArgs e);
}
