namespace RalneRo.API
{
  using System.Drawing;

  /// <summary>
  /// Images of the API. The art is missing: each is a blank placeholder.
  /// </summary>
  public class Resources
  {
    public static Image sms
    {
      get { return new Bitmap(16, 16); }
    }
  }
}
