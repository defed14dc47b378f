namespace RalneRo.API.Interfaces
{
  /// <summary>
  /// A contact as the plugins hand it to the program: a person, a group or a company.
  /// </summary>
  public interface IContact : IBaseContact
  {
    /// <summary>
    /// Company the contact works for
    /// </summary>
    string Company { get; }

    /// <summary>
    /// Title of the contact
    /// </summary>
    string Title { get; }

    /// <summary>
    /// Division of the contact
    /// </summary>
    string Division { get; }
  }
}
