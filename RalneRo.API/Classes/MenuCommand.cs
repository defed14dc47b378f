/*
 * Pairs a display text with a parameterless handler, which Execute runs when the command is
 * chosen.
 */
namespace RalneRo.API.Classes
{
  /// <summary>
  /// A command that a plugin adds to a contact's menu.
  /// </summary>
  public class MenuCommand
  {
    public delegate void CommandHandler();

    public MenuCommand(string text, CommandHandler command)
    {
      Text = text;
      Command = command;
    }

    public string Text { get; private set; }

    public CommandHandler Command { get; private set; }

    public void Execute()
    {
      Command();
    }

    public override bool Equals(object obj)
    {
      var other = obj as MenuCommand;
      // Equality and hashing use only Text, so two commands with the same text but different
      // handlers count as equal.
      return other != null && other.Text == Text;
    }

    public override int GetHashCode()
    {
      return Text == null ? 0 : Text.GetHashCode();
    }
  }
}
