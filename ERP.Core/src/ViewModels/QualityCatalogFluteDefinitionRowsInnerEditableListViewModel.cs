/*
 * Manages the flute definition rows of a quality catalog as an inner list of the parent's
 * collection, sharing the parent's database context. Add and Edit open modal dialogs that receive
 * this view model and a row model. PriceString builds the price column caption from a setting.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualityCatalogRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.ObjectModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogFluteDefinitionRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<QualityCatalogFluteDefinitionRowModel, QualityCatalogFluteDefinitionRow>
    {
        public string PriceString
        {
            get
            {
                // Read from settings on every access. Example: with 1000 the caption becomes the
                // price label, " x 1000 ", then the m² label in parentheses. With 1 the multiplier
                // is dropped.
                var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

                if (priceManagement != 1)
                {
                    return $"{Resources.Entities_Default_Properties_Price_Label} x {priceManagement} ({Resources.Entities_Widget_Properties_M2_Label})";
                }

                return Resources.Entities_Default_Properties_Price_Label + " (" + Resources.Entities_Widget_Properties_M2_Label + ")";
            }
        }

        public QualityCatalogFluteDefinitionRowsInnerEditableListViewModel(ObservableCollection<QualityCatalogFluteDefinitionRow> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext) { }

        public override QualityCatalogFluteDefinitionRowModel ModelBuilder(QualityCatalogFluteDefinitionRow entity)
        {
            return new QualityCatalogFluteDefinitionRowModel(entity);
        }

        //COMMANDS//        

        public override void Add(object param)
        {
            // The dialog gets a new model wrapping a new, empty row entity, owned by this list's
            // Window.
            WindowsManager.OpenWindowDialog(new AddWindow(new QualityCatalogFluteDefinitionRowAdd(this, new QualityCatalogFluteDefinitionRowModel(new QualityCatalogFluteDefinitionRow())), false), Window, "QualityCatalogFluteDefinitionRows.QualityCatalogFluteDefinitionRowAdd.Title.Label");
        }

        public override void Edit(QualityCatalogFluteDefinitionRowModel model)
        {
            // The existing model is passed, so the edit dialog works on the row already in the
            // list.
            WindowsManager.OpenWindowDialog(new EditWindow(new QualityCatalogFluteDefinitionRowEdit(this, model), false), Window, "QualityCatalogFluteDefinitionRows.QualityCatalogFluteDefinitionRowEdit.Title.Label");
        }

        public override void Delete(QualityCatalogFluteDefinitionRowModel model)
        {

        }
    }
}
