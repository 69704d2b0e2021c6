using System;
using System.IO;

namespace ERP.Domain.Components.Exporter
{
    /// <summary>
    /// The installation's own assets (templates, reports, utilities), which the updater copies
    /// beside the program: one folder per asset type, templates split by kind.
    /// </summary>
    public static class DynaAssetsManager
    {
        public static string GetClientAssetPath(AssetType assetType) =>
            Path.Combine(AppContext.BaseDirectory, assetType.ToString());

        public static string GetClientTemplatesPath(TemplateType templateType) =>
            Path.Combine(GetClientAssetPath(AssetType.Templates), templateType.ToString());

        public static string GetClientCrystalTemplatesPath() => GetClientTemplatesPath(TemplateType.Crystals);

        public static string GetClientPdfTemplatesPath() => GetClientTemplatesPath(TemplateType.Pdfs);

        public static string GetClientReportsPath() => GetClientAssetPath(AssetType.Reports);

        /// <summary>
        /// The reports every installation shares, under the reports folder.
        /// </summary>
        public static string GetClientBaseReportsPath() => Path.Combine(GetClientReportsPath(), "Base");

        public static string GetClientUtilitiesPath() => GetClientAssetPath(AssetType.Utilities);
    }
}
