using System.Windows.Forms;

namespace RalneRo.Util
{
    /// <summary>
    /// A key with its modifiers, stored as "modifiers:keycode:" (e.g. "1:112:"); an empty text is
    /// no hotkey.
    /// </summary>
    public class Hotkey
    {
        public Hotkey(string serialized)
        {
            var parts = (serialized ?? "").Split(':');
            int value;
            if (int.TryParse(parts[0], out value))
                Modifiers = value;
            if (parts.Length > 1 && int.TryParse(parts[1], out value))
                KeyCode = (Keys)value;
        }

        public int Modifiers { get; set; }

        public Keys KeyCode { get; set; }

        public string Serialize()
        {
            return KeyCode == Keys.None ? "" : string.Format("{0}:{1}:", Modifiers, (int)KeyCode);
        }
    }
}
