/*
 * Makes four custom DevExpress base themes usable. It writes their zipped theme assemblies from
 * embedded resources into Assets\Themes under the application base directory, unzips each into the
 * base directory itself, loads each assembly, and then registers the themes. Init finishes all
 * file and load steps before any theme receives its AssemblyName, so registration happens only
 * after the assemblies are loaded. Each file step is skipped when its target file already exists,
 * so files from an earlier run are reused as they are.
 */
namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.IO.Compression;
    using global::System.Reflection;

    using global::DevExpress.Xpf.Core;

    public class CommonThemes
    {
        /// <summary>
        /// Init fills this with the four base themes, keyed by name. A second Init throws
        /// ArgumentException on the duplicate Add.
        /// </summary>
        public static Dictionary<string, Theme> Themes { get; } = new Dictionary<string, Theme>();

        public static Theme CommonVSLight = new Theme("CommonVSLight");
        public static Theme CommonVSDark = new Theme("CommonVSDark");
        public static Theme CommonOfficeLight = new Theme("CommonOfficeLight");
        public static Theme CommonOfficeDark = new Theme("CommonOfficeDark");

        public static void Init()
        {
            LoadAssemblies();

            // AssemblyName gets the same full name the files are named after; for example,
            // CommonVSDark gives DevExpress.Xpf.Themes.CommonVSDark.v21.2.
            CommonVSLight.AssemblyName = GetThemeFullName(CommonThemes.CommonVSLight.Name);
            Theme.RegisterTheme(CommonVSLight);
            Themes.Add(CommonVSLight.Name, CommonVSLight);

            CommonVSDark.AssemblyName = GetThemeFullName(CommonThemes.CommonVSDark.Name);
            Theme.RegisterTheme(CommonVSDark);
            Themes.Add(CommonVSDark.Name, CommonVSDark);

            CommonOfficeLight.AssemblyName = GetThemeFullName(CommonThemes.CommonOfficeLight.Name);
            Theme.RegisterTheme(CommonOfficeLight);
            Themes.Add(CommonOfficeLight.Name, CommonOfficeLight);

            CommonOfficeDark.AssemblyName = GetThemeFullName(CommonThemes.CommonOfficeDark.Name);
            Theme.RegisterTheme(CommonOfficeDark);
            Themes.Add(CommonOfficeDark.Name, CommonOfficeDark);
        }

        /// <summary>
        /// Queries DevExpress's registry rather than Themes, so palette themes registered by
        /// CommonPalettes are found as well.
        /// </summary>
        public static Theme GetTheme(string name)
        {            
            return Theme.FindTheme(name);
        }

        private static void LoadAssemblies()
        {
            ExtractCompressedAssembliesFromDLL();
            DecompressAndLoadAssemblies();
        }

        private static string GetThemeFullName(string themeName)
        {
            return $"DevExpress.Xpf.Themes.{themeName}.v21.2";
        }

        private static string GetThemeFullPath(string themeName)
        {
            string fullName = GetThemeFullName(themeName);
            string fullPath = $"{fullName}.dll";

            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fullPath);
        }

        private static string GetCompressedThemesDirectory()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $"Assets\\Themes");
        }

        private static string GetCompressedThemeFullPath(string themeName)
        {
            string fullPath = GetThemeFullName(themeName);

            return Path.Combine(GetCompressedThemesDirectory(), $"{fullPath}.zip");
        }

        public static void ExtractCompressedAssembliesFromDLL()
        {
            string directory = GetCompressedThemesDirectory();

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            ExtractCompressedAssemblyFromDll(CommonVSLight.Name, Properties.Resources. DevExpress_Xpf_Themes_CommonVSLight_v21_2);
            ExtractCompressedAssemblyFromDll(CommonVSDark.Name, Properties.Resources.DevExpress_Xpf_Themes_CommonVSDark_v21_2);
            ExtractCompressedAssemblyFromDll(CommonOfficeLight.Name, Properties.Resources.DevExpress_Xpf_Themes_CommonOfficeLight_v21_2);
            ExtractCompressedAssemblyFromDll(CommonOfficeDark.Name, Properties.Resources.DevExpress_Xpf_Themes_CommonOfficeDark_v21_2);
        }

        /// <summary>
        /// Writes the zip only when no file exists at that path, so an existing file is never
        /// replaced, even if the embedded bytes differ.
        /// </summary>
        public static void ExtractCompressedAssemblyFromDll(string themeName, byte[] bytes)
        {
            string path = GetCompressedThemeFullPath(themeName);

            if (!File.Exists(path))
            {
                File.WriteAllBytes(path, bytes);
            }
        }

        public static void DecompressAndLoadAssemblies()
        {
            DecompressAndLoadAssembly(CommonVSLight.Name);
            DecompressAndLoadAssembly(CommonVSDark.Name);
            DecompressAndLoadAssembly(CommonOfficeLight.Name);
            DecompressAndLoadAssembly(CommonOfficeDark.Name);
        }

        /// <summary>
        /// The zip must contain the dll at its root under the exact name built by GetThemeFullPath;
        /// otherwise LoadFrom throws once extraction finishes. Unzipping runs only when the dll is
        /// absent, so an existing dll is loaded without looking at the zip.
        /// </summary>
        public static void  DecompressAndLoadAssembly(string themeName)
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            string path = GetThemeFullPath(themeName);

            if (!File.Exists(path))
            {
                ZipFile.ExtractToDirectory(GetCompressedThemeFullPath(themeName), directory);
            }

            Assembly loadedAssembly = Assembly.LoadFrom(path);
            AppDomain.CurrentDomain.Load(loadedAssembly.GetName());
        }
    }
}
