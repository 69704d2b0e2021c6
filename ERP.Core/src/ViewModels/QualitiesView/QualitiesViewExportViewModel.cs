/*
 * Defines which columns a quality list export can offer and in what order. The constructor takes
 * the rows to export and loads the user's saved field choices. The override first runs the base
 * loading, then builds 21 fields, each with a translated header, an expression that selects one
 * QualityItem property, and a position from 0 to 20. It finishes by replacing ExportableFields
 * with the new collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.QualitiesView
{
    public class QualitiesViewExportViewModel : BaseViewExportViewModel<QualityItem>
    {
        public QualitiesViewExportViewModel(ObservableCollection<QualityItem> itemsCollection)
            : base(itemsCollection)
        {
            // Runs inside the constructor, so the saved selection is loaded as soon as the view
            // model exists, after the base constructor has received the collection.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base call runs first, and the assignment at the end replaces the property rather
            // than adding to it, so only the fields listed here remain in ExportableFields.
            base.LoadExportableFields();
            ObservableCollection<BaseViewExportableField<QualityItem>> exportableFields = new ObservableCollection<BaseViewExportableField<QualityItem>>();
            // The explicit cast makes the compiler build an expression tree typed to return
            // object, which wraps value-type properties such as booleans in a conversion; the last
            // argument is the column position and rises by one with each added field.
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.QualityCode), 0));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Product.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.ProductDescription), 1));
            // This field and the next use the same label key, so their headers read alike; the two
            // columns differ only in the property each selects and in their positions, 2 and 3.
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.FluteCode), 2));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.FluteTypeExport), 3));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Outerliner.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.OuterlinerCode), 4));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Flute1.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.Flute1Code), 5));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner1.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.Innerliner1Code), 6));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Flute2.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.Flute2Code), 7));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner2.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.Innerliner2Code), 8));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Flute3.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.Flute3Code), 9));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner3.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.Innerliner3Code), 10));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Ect.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.Ect), 11));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.Grammage.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.TotalGrammage), 12));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.IsWaterproof.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.IsWaterproof), 13));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.IsProductionQuality.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.IsProductionQuality), 14));
            // The production-quality and requested-quality headers come from BomDetail resource
            // keys, not Quality ones, while the values still come from QualityItem.
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.ProductionQualityFullName), 15));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.IsRequestedQuality), 16));
            // TranslatedColorName is exported rather than a color key, so the file holds the text
            // users see.
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.PaperTypes.Properties.Color.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.TranslatedColorName), 17));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.DisposeCode.Label"), (Expression<Func<QualityItem, object>>)((QualityItem x) => x.DisposeCode), 18));
            // The unit suffix is added to the translated label as a literal with no space, so it
            // is the same in every language; it is all that tells this cost column apart from the
            // next one, which selects ProductionCost1000.
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.ProductionCost.Label") + "(m2)", (Expression<Func<QualityItem, object>>)((QualityItem x) => x.ProductionCost), 19));
            exportableFields.Add(new BaseViewExportableField<QualityItem>(App.Resources.GetByKey("Entities.Quality.Properties.ProductionCost.Label") + "(1000 m2)", (Expression<Func<QualityItem, object>>)((QualityItem x) => x.ProductionCost1000), 20));
            // The list is built locally and assigned once, so anything bound to ExportableFields
            // sees one property change with all 21 fields instead of 21 separate additions.
            ExportableFields = exportableFields;
        }
    }
}
