using System.Windows.Forms;
using RalneRo.API.Classes;

namespace RalneRo.UI.Views.Controls.Viewport
{
    /// <summary>
    /// A view that a Manager holds: it gets the keys and gives the commands of its menu.
    /// </summary>
    public interface IManagerControl
    {
        Manager Manager { get; set; }

        void KeyDown(KeyEventArgs e);

        MenuCommand[] GetMenu();
    }
}
