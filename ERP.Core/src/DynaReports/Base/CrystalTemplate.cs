/*
 * Describes one selectable Crystal Reports template: its display texts, its path relative to the
 * client template folder, and a number that also picks its icon. FullPath and IsAvailable join
 * that folder and the relative path with a backslash on every read, so IsAvailable checks the disk
 * at that moment.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ERP.Domain.Components.Exporter;

namespace ERP.Core.DynaReports.Base
{
    public class CrystalTemplate
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string RelativeTemplatePath { get; set; }
        public string FullPath
        {
            get => DynaAssetsManager.GetClientCrystalTemplatesPath() +
                   $"\\{RelativeTemplatePath}";
        }
        public bool IsAvailable =>
            ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() +
                                                   $"\\{RelativeTemplatePath}");
        public int Index { get; set; }
        /// <summary>
        /// Index 3 gives "Numeric3Circle".
        /// </summary>
        public string PackIconName => $"Numeric{Index}Circle";

        public CrystalTemplate(int index, string title, string description, string relativeTemplatePath)
        {
            Index = index;
            Title = title;
            Description = description;
            RelativeTemplatePath = relativeTemplatePath;
        }
    }
}
