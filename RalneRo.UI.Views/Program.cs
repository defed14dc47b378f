/*
 * Main lets one instance run and then runs the Program context. The context sets up localization,
 * hooks the phone and plugin managers' events, and then initializes them. If enabled, it registers
 * as the default call handler, and it builds the tray icon and its menu. Events that may come from
 * other threads are passed through a hidden control's BeginInvoke onto the UI thread. Each window
 * is created on demand and reused until closed, and Exit saves the settings and disposes both
 * managers before ending the message loop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using log4net.Config;
using RalneRo.API.Logging;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using RalneRo.UI.Views.Notifications;
using RalneRo.Util;
using Language = RalneRo.UI.Localization.Language;
using L = RalneRo.UI.Localization.Localization;

namespace RalneRo.UI.Views
{
    /// <summary>
    /// The program's start: settings and both managers, the tray icon with its windows, the call
    /// pop-ups and dialling for other programs.
    /// </summary>
    public class Program : ApplicationContext
    {
        private readonly NotifyIcon _trayIcon = new NotifyIcon();
        private readonly Control _ui = new Control();
        private TapiMakeCallRequestHandler _tapi;
        private MainWindow _main;
        private History _history;
        private SettingsWindow _settings;

        [STAThread]
        public static void Main()
        {
            // One instance per user: the first holds a lock on this file until it ends.
            var lockFile = new FileStream(GlobalPaths.UserAppDataPath + "\\ralnero.lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                // A second instance finds the first byte already locked and gets the IOException
                // below.
                lockFile.Lock(0, 1);
            }
            catch (IOException)
            {
                MessageBox.Show(L.Program_Main_En_instans_kors_redan_, L.Program_Main_RalneRo);
                return;
            }
            XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.Run(new Program());
            // Keeps the stream reachable until Run returns, so it cannot be finalized, releasing
            // the lock, while the program runs.
            GC.KeepAlive(lockFile);
        }

        public Program()
        {
            // This is set before any localized text is looked up.
            Language.Instance.LocalizedResourcePath = "RalneRo.UI.Localization.Localization";
            // Creates the handle now, because BeginInvoke on _ui needs one before any event
            // arrives.
            _ui.CreateControl();
            var settings = Settings.Instance;
            // Handlers are subscribed before Initialize so that events raised during start-up are
            // not lost.
            PhoneManager.Instance.Message += ShowMessage;
            PhoneManager.Instance.Incoming += ShowCall;
            PhoneManager.Instance.IncomingShowContact += ShowCall;
            PhoneManager.Instance.Outgoing += ShowCall;
            PhoneManager.Instance.Initialize();
            PluginManager.Instance.Message += ShowMessage;
            PluginManager.Instance.Initialize();

            if (settings.DefaultCallApp)
            {
                try
                {
                    _tapi = new TapiMakeCallRequestHandler(L.Program_Main_RalneRo);
                    // The call request is passed to the UI thread before
                    // PhoneManager.Instance.Call runs.
                    _tapi.MakeCallRequested += (s, e) => _ui.BeginInvoke((MethodInvoker)(() => PhoneManager.Instance.Call(e.NumberToCall)));
                    _tapi.Enable();
                }
                catch (Exception ex)
                {
                    // On failure, the program runs on without the call handler; only a log entry
                    // is left.
                    LogManager.GetLogger().Error("Unable to become the default call program.", ex);
                }
            }

            var menu = new ContextMenuStrip();
            menu.Items.Add(L.MainMenu_Open, null, delegate { ShowMain(); });
            menu.Items.Add(L.MainMenu_History, null, delegate { ShowHistory(); });
            menu.Items.Add(L.MainMenu_Settings, null, delegate { ShowSettings(); });
            menu.Items.Add(L.MainMenu_Exit, null, delegate { Exit(); });
            _trayIcon.ContextMenuStrip = menu;
            _trayIcon.Icon = (Icon)new ComponentResourceManager(typeof(History)).GetObject("$this.Icon");
            _trayIcon.Text = L.Program_Main_RalneRo;
            _trayIcon.DoubleClick += delegate { ShowMain(); };
            _trayIcon.Visible = true;
        }

        public MainWindow ShowMain()
        {
            // A window closed by the user is disposed and is built anew the next time it is asked
            // for.
            if (_main == null || _main.IsDisposed)
                _main = new MainWindow();
            _main.RefreshList();
            _main.Show();
            _main.Activate();
            return _main;
        }

        public History ShowHistory()
        {
            if (_history == null || _history.IsDisposed)
                _history = new History();
            _history.Show();
            _history.Activate();
            return _history;
        }

        public SettingsWindow ShowSettings()
        {
            if (_settings == null || _settings.IsDisposed)
                _settings = new SettingsWindow();
            _settings.Show();
            _settings.Activate();
            return _settings;
        }

        /// <summary>
        /// Shows a call's pop-up on the UI thread; the phone plugin raises its calls on its own.
        /// </summary>
        private void ShowCall(object sender, Call call)
        {
            // The setting is read on every call, so a change takes effect without a restart.
            if (!Settings.Instance.ShowNotifyDuringCall)
                return;
            _ui.BeginInvoke((MethodInvoker)(() => new CallNotification(call).Show()));
        }

        private void ShowMessage(object sender, string pluginName, string message)
        {
            // With no plugin name, the program's name is used as the caption.
            _ui.BeginInvoke((MethodInvoker)(() => MessageBox.Show(message, pluginName ?? L.Program_Main_RalneRo)));
        }

        public void Exit()
        {
            _trayIcon.Visible = false;
            Settings.Instance.Save();
            PhoneManager.Instance.Dispose();
            PluginManager.Instance.Dispose();
            // ExitThread ends Application.Run, and control returns to Main.
            ExitThread();
        }
    }
}
