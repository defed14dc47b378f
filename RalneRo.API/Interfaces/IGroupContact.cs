namespace RalneRo.API.Interfaces
{
  using System.Collections.Generic;

  /// <summary>
  /// Used for both group and company contacts; members are kept in SubContacts.
  /// </summary>
  public interface IGroupContact : IContact
  {

    /// <summary>
    /// Contains all sub contacts.
    /// </summary>
    ISet<IContact> SubContacts { get; }   
  }
}
