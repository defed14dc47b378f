/*
 * Extends IContact with settable name, title, division and company text for a single person.
 */
namespace RalneRo.API.Interfaces
{
  public interface IPersonContact : IContact
  {
    string FirstName { get; set; }
    string LastName { get; set; }
    string Title { get; set; }
    string Division { get; set; }
    string Company { get; set; }
  }
}
