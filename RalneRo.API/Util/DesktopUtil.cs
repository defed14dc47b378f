namespace RalneRo.API.Util
{
  using System;
  using System.Diagnostics;

  /// <summary>
  /// Opens an address (tel:, mailto:, http: ...) with the desktop's handler. Mono on Linux can't
  /// open an address through Process.Start (it fails with "Cannot find the specified file"), so
  /// there the address goes to xdg-open, whose end is awaited as Mono's own shell start would.
  /// </summary>
  public static class DesktopUtil
  {
    public static void Open(string address)
    {
      if (Environment.OSVersion.Platform != PlatformID.Unix)
      {
        Process.Start(address);
        return;
      }
      using (var process = Process.Start(new ProcessStartInfo("xdg-open", "\"" + address + "\"") { UseShellExecute = false }))
        process.WaitForExit();
    }
  }
}
