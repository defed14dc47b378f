namespace RalneRo.API.Interfaces
{
  using System;
  using System.Drawing;

  /// <summary>
  /// One Entry (ContactItem) in a Contact. Could be i.e. a mobile number, fax number, email, telephone number.
  /// </summary>
  public interface IContactItem
  {
    /// <summary>
    /// Opens this item.
    /// </summary>
    void Open();

    /// <summary>
    /// Gets the action.
    /// </summary>
    /// <value>The action.</value>
    string Action { get; }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value.</value>
    string Value { get; }

    /// <summary>
    /// Gets the sort.
    /// </summary>
    /// <value>The sort.</value>
    float Sort { get; }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <value>The image.</value>
    Image Image { get; }
  }
}
