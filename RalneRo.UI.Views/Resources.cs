namespace RalneRo.UI.Views
{
    using System.Drawing;

    /// <summary>
    /// Images of the views. The art is missing: each is a blank placeholder.
    /// </summary>
    internal class Resources
    {
        public static Image incoming { get { return new Bitmap(16, 16); } }
        public static Image outgoing { get { return new Bitmap(16, 16); } }
        public static Image missed { get { return new Bitmap(16, 16); } }
        public static Image pickedupbygroup { get { return new Bitmap(16, 16); } }
        public static Image group { get { return new Bitmap(32, 32); } }
        public static Image company { get { return new Bitmap(32, 32); } }
        public static Image person { get { return new Bitmap(32, 32); } }
        public static Image unknown { get { return new Bitmap(32, 32); } }
    }
}
