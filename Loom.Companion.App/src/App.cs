/*
 * Runs the companion as a single instance. A second launch hands its activation to the first
 * registered process, brings that process's window to the front and exits. The first process
 * creates the main window, restores the saved window placement and connects to any pipe named on
 * its command line. Later launches reach the first process through OnActivated, which moves the
 * work onto the window's dispatcher before connecting to any pipe in their arguments. Dispose runs
 * once, whether from process exit or a direct call: it closes the window, saves the placement and
 * releases the named mutex.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.InteropServices.WindowsRuntime;
using Loom.Companion.Core.Generated;
using Loom.Companion.Core.Persistence;
using Loom.Companion.Core.SingleInstance;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Win32;
using Windows.Foundation;
using Windows.Foundation.Collections;
using WinUIEx;
namespace Loom.Companion.App
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public partial class App : Application, IDisposable
    {
        public static string CompanionVersion { get; } = ResolveCompanionVersion();

        public static string CompanionGitSha { get; } = BuildInfo.GitSha;
        private const string InstanceKey = "loom-companion";
        /// <summary>
        /// The mutex is created unowned, so this process keeps the named object alive without
        /// holding it.
        /// </summary>
        private const string InstallerMutexName = @"LoomCompanionSingleton";

        private MainWindow? _window;
        private Mutex? _installerMutex;
        private WindowStateStore? _windowState;
        private bool _disposed;

        public App()
        {
            InitializeComponent();
            // Disposing on process exit saves the window placement even when nothing else disposes
            // the app.
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Dispose();
        }
        protected override void OnLaunched(LaunchActivatedEventArgs args)
        {
            // Only the first process to register this key is current, and every later process
            // takes the redirect branch.
            var instance = AppInstance.FindOrRegisterForKey(InstanceKey);
            if (!instance.IsCurrent)
            {
                var activationArgs = AppInstance.GetCurrent().GetActivatedEventArgs();
                // This blocks until the redirect completes, because the process exits right
                // afterwards.
                instance.RedirectActivationToAsync(activationArgs).AsTask().GetAwaiter().GetResult();
                ForegroundRedirectTarget(instance);
                // The process exits before any mutex, store or window is created, so the
                // redirecting process leaves none of them behind.
                Environment.Exit(0);
                return;
            }

            _installerMutex = new Mutex(false, InstallerMutexName);
            instance.Activated += OnActivated;
            _windowState = WindowStateStore.FromEnvironment();
            // The saved placement is loaded before MainWindow is constructed, so it is already in
            // place for the new window.
            WindowManager.PersistenceStorage = _windowState.Load();

            _window = new MainWindow(CompanionVersion, CompanionGitSha);
            _window.Activate();
            ConnectFromLaunchCommandLine();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // The flag is set first, so a second call from the exit handler or user code returns
            // at once.
            _disposed = true;
            _window?.Dispose();
            _window = null;
            // Placement is saved after the window is disposed, and SaveWindowState clears the
            // store so it saves at most once.
            SaveWindowState();
            _installerMutex?.Dispose();
            _installerMutex = null;
            GC.SuppressFinalize(this);
        }

        private void OnActivated(object? sender, AppActivationArguments args)
        {
            // Only plain launch activations carry pipe arguments here, so other activation kinds
            // are ignored.
            if (args.Kind != ExtendedActivationKind.Launch)
            {
                return;
            }

            if (args.Data is not Windows.ApplicationModel.Activation.ILaunchActivatedEventArgs launchArgs)
            {
                return;
            }

            // Nothing happens if no window exists yet.
            _window?.DispatcherQueue.TryEnqueue(() =>
            {
                _window.ActivateFromRedirectedLaunch();
                ConnectFromArguments(launchArgs.Arguments);
            });
        }

        private void SaveWindowState()
        {
            if (_windowState is null || WindowManager.PersistenceStorage is null)
            {
                return;
            }

            _windowState.Save(WindowManager.PersistenceStorage);
            _windowState = null;
        }

        private static void ForegroundRedirectTarget(AppInstance instance)
        {
            try
            {
                // This throws ArgumentException if the target process has already exited, and the
                // catch below ignores that case.
                using var process = Process.GetProcessById((int)instance.ProcessId);
                process.Refresh();
                // A process whose window is not yet created has a zero handle, so it is left
                // alone.
                if (process.MainWindowHandle != IntPtr.Zero)
                {
                    HwndExtensions.SetForegroundWindow(process.MainWindowHandle);
                }
            }
            catch (ArgumentException)
            {
            }
        }

        private void ConnectFromArguments(string arguments)
        {
            if (PipeArgument.TryParse(arguments, out var pipeName))
            {
                _window?.ConnectToPipe(pipeName);
            }
        }

        private void ConnectFromLaunchCommandLine()
        {
            // The first element is skipped because it is the executable path.
            if (PipeArgument.TryParse(Environment.GetCommandLineArgs().Skip(1), out var pipeName))
            {
                _window?.ConnectToPipe(pipeName);
            }
        }

        private static string ResolveCompanionVersion()
        {
            var version = typeof(App).Assembly
                .GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>()
                ?.InformationalVersion
                ?? typeof(App).Assembly.GetName().Version?.ToString(3)
                ?? "0.0.0";

            // Build metadata after '+' is dropped, so 1.4.2+abc123 becomes 1.4.2.
            var metadata = version.IndexOf('+', StringComparison.Ordinal);
            return metadata < 0 ? version : version[..metadata];
        }
    }
}
