// Stand-in for Squirrel's SquirrelAwareApp (app installer and updater), which NuGet does not serve here: reads the installer's event from the command line, runs the app's handler and makes its shortcuts.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Squirrel
{
    public class SemanticVersion
    {
        public SemanticVersion(Version version)
        {
            Version = version ?? new Version(0, 0, 0);
        }

        public Version Version { get; }

        internal static SemanticVersion Parse(string version) => new SemanticVersion(System.Version.Parse(version));

        public override string ToString() => Version.ToString(3);
    }

    [Flags]
    public enum ShortcutLocation
    {
        StartMenu = 1 << 0,
        Desktop = 1 << 1,
    }

    public interface IAppTools
    {
        void CreateShortcutForThisExe(ShortcutLocation location);

        void RemoveShortcutForThisExe(ShortcutLocation location);

        void SetProcessAppUserModelId();
    }

    public delegate void SquirrelHook(SemanticVersion version, IAppTools tools);

    public delegate void SquirrelRunHook(SemanticVersion version, IAppTools tools, bool firstRun);

    public static class SquirrelAwareApp
    {
        /// <summary>
        /// Handles the event the installer started the app for (--squirrel-install, -updated,
        /// -obsolete or -uninstall with the version): runs its handler and ends the process. On a
        /// plain start it runs <paramref name="onEveryRun"/> (firstRun with --squirrel-firstrun).
        /// </summary>
        public static void HandleEvents(SquirrelHook onInitialInstall = null, SquirrelHook onAppUpdate = null,
            SquirrelHook onAppObsoleted = null, SquirrelHook onAppUninstall = null, SquirrelRunHook onEveryRun = null)
        {
            var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            var tools = new AppTools();
            if (args.Length >= 2)
            {
                SquirrelHook hook = args[0] switch
                {
                    "--squirrel-install" => onInitialInstall,
                    "--squirrel-updated" => onAppUpdate,
                    "--squirrel-obsolete" => onAppObsoleted,
                    "--squirrel-uninstall" => onAppUninstall,
                    _ => null,
                };
                if (args[0].StartsWith("--squirrel-", StringComparison.Ordinal) && args[0] != "--squirrel-firstrun")
                {
                    hook?.Invoke(SemanticVersion.Parse(args[1]), tools);
                    Environment.Exit(0);
                }
            }
            var current = Assembly.GetEntryAssembly()?.GetName().Version;
            onEveryRun?.Invoke(new SemanticVersion(current), tools, args.Contains("--squirrel-firstrun"));
        }

        private sealed class AppTools : IAppTools
        {
            private static string ExePath => Environment.ProcessPath ?? Process.GetCurrentProcess().MainModule?.FileName;

            private static string AppName => Path.GetFileNameWithoutExtension(ExePath);

            /// <summary>An Internet shortcut (.url) to the executable in each chosen place.</summary>
            public void CreateShortcutForThisExe(ShortcutLocation location)
            {
                foreach (var path in ShortcutPaths(location))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // The shortcut is a text .url file that points at the executable by file URI,
                    // where Squirrel makes .lnk shell links.
                    File.WriteAllText(path, $"[InternetShortcut]\r\nURL={new Uri(ExePath).AbsoluteUri}\r\nIconFile={ExePath}\r\nIconIndex=0\r\n");
                }
            }

            public void RemoveShortcutForThisExe(ShortcutLocation location)
            {
                foreach (var path in ShortcutPaths(location))
                {
                    if (File.Exists(path))
                        File.Delete(path);
                }
            }

            /// <summary>Groups the app's windows under its name in the taskbar (Windows only).</summary>
            public void SetProcessAppUserModelId()
            {
                if (OperatingSystem.IsWindows())
                    SetCurrentProcessExplicitAppUserModelID(AppName);
            }

            private static string[] ShortcutPaths(ShortcutLocation location)
            {
                var file = AppName + ".url";
                var paths = new System.Collections.Generic.List<string>();
                if (location.HasFlag(ShortcutLocation.StartMenu))
                    paths.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), "Programs", file));
                if (location.HasFlag(ShortcutLocation.Desktop))
                    paths.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), file));
                return paths.ToArray();
            }

            [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
            private static extern int SetCurrentProcessExplicitAppUserModelID(string appId);
        }
    }
}
