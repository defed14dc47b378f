namespace RalneRo.API.Classes
{
  /// <summary>
  /// Different contact types
  /// </summary>
  public enum ContactType
  {
    /// <summary>
    /// Person
    /// </summary>
    Person,

    /// <summary>
    /// Group of persons
    /// </summary>
    Group,

    /// <summary>
    /// Company
    /// </summary>
    Company
  }
}
