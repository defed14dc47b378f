// Stand-in for the program's exe under the test runner, which has no entry assembly: a test
// executes it in a new AppDomain whose configuration file is ProgramHost.exe.config, so code that
// reads "<entry assembly>.exe.config" (Plugin.LimePro's Initialize) and the WCF clients (Nordalix) find the
// program's config file. Main does nothing.
namespace Stubs.ProgramHost
{
	public static class Program
	{
		public static void Main()
		{
		}
	}
}
