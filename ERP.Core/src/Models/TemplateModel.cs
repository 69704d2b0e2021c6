/*
 * Wraps a Template entity and turns its Colors, TitleBar and IsCustomTitleBar values into pack
 * URIs for WPF resource dictionaries, alongside fixed URIs for the settings colors and title bar.
 * LoadTemplates loads all four dictionaries into private fields, and the dictionary properties
 * only return those fields. They stay null until LoadTemplates runs and do not follow later
 * changes to Entity until it runs again. GetEntity and GetEntities read templates with a
 * short-lived context, optional Include paths and no tracking.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models
{
    public class TemplateModel : BaseModel<Template, IGenericTable<ITableField>>
    {
        private ResourceDictionary _colorsResouceDictionary;
        private ResourceDictionary _titleBarResouceDictionary;
        private ResourceDictionary _settingsColorsResouceDictionary;
        private ResourceDictionary _settingsTitleBarResouceDictionary;

        /// <summary>
        /// Builds a new TableModel on every access; the as cast passes null when the inherited
        /// Table is not a concrete Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// With Entity.Colors set to "Blue" this gives
        /// /ERP.Core;component/UserControls/Styles/MaterialDesign/Colors/Blue.xaml.
        /// </summary>
        public Uri ColorsUri => new Uri("/ERP.Core;component/UserControls/Styles/MaterialDesign/Colors/" + Entity.Colors + ".xaml", UriKind.Relative);

        public ResourceDictionary ColorsResouceDictionary => _colorsResouceDictionary;

        /// <summary>
        /// A custom title bar comes from this assembly's TitleBars folder. Otherwise TitleBar names
        /// a MahApps.Metro accent dictionary, so "Blue" gives
        /// MahApps.Metro;component/Styles/Accents/Blue.xaml.
        /// </summary>
        public Uri TitleBarUri => Entity.IsCustomTitleBar ? new Uri("/ERP.Core;component/UserControls/Styles/MahApps/TitleBars/" + Entity.TitleBar + ".xaml", UriKind.Relative) : new Uri("MahApps.Metro;component/Styles/Accents/" + Entity.TitleBar + ".xaml", UriKind.Relative);

        public ResourceDictionary TitleBarResouceDictionary => _titleBarResouceDictionary;

        public Uri SettingsColorsUri => new Uri("/ERP.Core;component/UserControls/Styles/MaterialDesign/Colors/Settings.xaml", UriKind.Relative);

        public ResourceDictionary SettingsColorsResouceDictionary => _settingsColorsResouceDictionary;

        public Uri SettingsTitleBarUri => new Uri("/ERP.Core;component/UserControls/Styles/MahApps/TitleBars/Settings.xaml", UriKind.Relative);

        public ResourceDictionary SettingsTitleBarResouceDictionary => _settingsTitleBarResouceDictionary;

        public TemplateModel()
        {
        }

        public TemplateModel(Template entity = default(Template)) : base(entity ?? new Template())
        {
        }

        /// <summary>
        /// The settings dictionaries load before the entity-based ones. Each result is null if the
        /// loaded component is not a ResourceDictionary, and an exception part way through leaves
        /// the dictionaries already assigned in place.
        /// </summary>
        public void LoadTemplates()
        {
            _settingsTitleBarResouceDictionary = Application.LoadComponent(SettingsTitleBarUri) as ResourceDictionary;
            _settingsColorsResouceDictionary = Application.LoadComponent(SettingsColorsUri) as ResourceDictionary;
            _titleBarResouceDictionary = Application.LoadComponent(TitleBarUri) as ResourceDictionary;
            _colorsResouceDictionary = Application.LoadComponent(ColorsUri) as ResourceDictionary;
        }

        public override Template GetEntity(int id, System.Collections.Generic.IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Template> result = dbContext.Templates;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                // Returns null when no template has this id.
                return result.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override System.Collections.Generic.IEnumerable<Template> GetEntities(System.Linq.Expressions.Expression<Func<Template, bool>> predicate, System.Collections.Generic.IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Template> result = dbContext.Templates;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                // ToList runs the query before the context is disposed.
                return result.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }
    }
}
