/*
 * Lists the quality rows of a quality catalog over the catalog entity's own row collection and the
 * shared DbContext. Rows are added and edited through modal dialogs. The list also supplies the
 * quality type and the price label that the row dialogs read.
 */
using System;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.QualityCatalogRows.FoldingCarton;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Data.Entity;
using System.Windows;
using ERP.Domain.Utilities;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow>
    {

        public string PriceString
        {
            get
            {
                // The label reflects the price multiplier configured in the application settings.
                // Example: a setting of 1000 gives the price label, then "x 1000", then the
                // kilogram label in brackets. A setting of 1 drops the multiplier.
                var PriceManagement = Domain.Components.AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                if (PriceManagement != 1)
                {
                    return String.Format("{0} x {1} ({2})", Properties.Resources.Entities_Default_Properties_Price_Label, PriceManagement, Properties.Resources.Entities_Widget_Properties_Kg_Label);
                }
                else
                {
                    return Properties.Resources.Entities_Default_Properties_Price_Label + " (" + Properties.Resources.Entities_Widget_Properties_Kg_Label + ")";
                }
            }
        }

        /// <summary>
        /// Read by row editors to restrict the quality search to this type.
        /// </summary>
        public QualityType QualityType { get; set; }

        public FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel(ObservableCollection<QualityCatalogQualityRow> fatherCollection, ErpDatabaseContainer dbContext, QualityType qualityType) : base (fatherCollection, dbContext) {
            QualityType = qualityType;
        }

        public override QualityCatalogQualityRowModel ModelBuilder(QualityCatalogQualityRow entity)
        {
            // Each row entity is wrapped in a fresh model for display.
            return new QualityCatalogQualityRowModel(entity);
        }

        public override void Add(object param)
        {
            // Each add starts from a new, empty row entity, and the dialog receives this list as
            // its source.
            WindowsManager.OpenWindowDialog(new AddWindow(new FoldingCartonQualityCatalogQualityRowAdd(this, new QualityCatalogQualityRowModel(new QualityCatalogQualityRow()))), this.Window, "QualityCatalogQualityRows.QualityCatalogQualityRowAdd.Title.Label");
        }

        public override void Edit(QualityCatalogQualityRowModel model)
        {
            // The dialog edits the existing model in place, with this list as its source.
            WindowsManager.OpenWindowDialog(new EditWindow(new FoldingCartonQualityCatalogQualityRowEdit(this, model)), this.Window, "QualityCatalogQualityRows.QualityCatalogQualityRowEdit.Title.Label");
        }

        public override void Delete(QualityCatalogQualityRowModel model)
        {
        }
    }
}
