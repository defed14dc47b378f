using System.Collections.Generic;
using RalneRo.API.Classes;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;

namespace RalneRo.UI.Controller
{
    /// <summary>
    /// The commands of a contact's menu: with withItems one per contact item (its action and
    /// value, running Open), then the loaded plugins' commands. None for no contact.
    /// </summary>
    internal static class MenuFactory
    {
        public static MenuCommand[] GetCommands(ContactContainer container, bool withItems)
        {
            var commands = new List<MenuCommand>();
            if (container == null)
            {
                return commands.ToArray();
            }
            if (withItems)
            {
                foreach (var item in PluginManager.Instance.GetContactItems(container))
                {
                    commands.Add(new MenuCommand(string.Format("{0}: {1}", item.Action, item.FormattedValue), item.Open));
                }
            }
            commands.AddRange(PluginManager.Instance.GetMenuCommands(container));
            return commands.ToArray();
        }
    }
}
