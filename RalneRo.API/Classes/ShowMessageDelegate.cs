namespace RalneRo.API.Classes
{
  using System;

  /// <summary>
  /// Delegate for showing messages
  /// </summary>
  /// <param name="message">Message</param>
  /// <param name="log">Exception</param>
  public delegate void ShowMessageDelegate(string message, Exception log);
}
