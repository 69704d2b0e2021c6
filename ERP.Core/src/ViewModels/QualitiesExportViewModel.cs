/*
 * Defines the columns offered when exporting qualities. The constructor fills ExportableFields
 * with sixteen entries, each pairing a resource label with a value selector and a position from 0
 * to 15, and only then calls LoadUserDynaExportableFields so that the user's saved choices are
 * applied to a complete list. ModelBuilder gives the base class a way to wrap each Quality entity
 * in a QualityModel, which is the object the selectors read from.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Data.Entity.Validation;
using ERP.Core.Interfaces.ViewModels;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class QualitiesExportViewModel : DynaExportViewModel<QualityModel, Quality>
    {
        /// <summary>
        /// The paginator comes from the caller and is passed straight to the base class together
        /// with false.
        /// </summary>
        public QualitiesExportViewModel(Paginator<Quality> paginator) : base(paginator, false)
        {
            // Most selectors read through Entity, and the layer columns take the Code of a related
            // entity. Ect and TotalGrammage are read from the model itself, so they come from
            // QualityModel rather than from a stored column. The third argument runs 0 to 15 in
            // list order, so a new column needs the next free number.
            ExportableFields = new ObservableCollection<DynaExportableField<Quality, QualityModel>>
            {
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Default_Properties_Code_Label, x => x.Entity.Code, 0),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Product_Properties_Product_Label, x => x.Entity.Product, 1),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_FluteDefinition_Properties_Flute_Label, x => x.Entity.FluteDefinition.Code, 2),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Outerliner_Label, x => x.Entity.Outerliner.Code, 3),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Flute1_Label, x => x.Entity.Flute1.Code, 4),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Innerliner1_Label, x => x.Entity.Innerliner1.Code, 5),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Flute2_Label, x => x.Entity.Flute2.Code, 6),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Innerliner2_Label, x => x.Entity.Innerliner2.Code, 7),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Flute3_Label, x => x.Entity.Flute3.Code, 8),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Innerliner3_Label, x => x.Entity.Innerliner3.Code, 9),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_BomDetails_Ect_Label, x => x.Ect, 10),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_Grammage_Label, x => x.TotalGrammage, 11),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_IsWaterproof_Label, x => x.Entity.IsWaterproof, 12),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_IsProductionQuality_Label, x => x.Entity.IsProductionQuality, 13),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_BomDetail_Properties_RequestQuality_Label, x => x.Entity.IsRequestedQuality, 14),
                new DynaExportableField<Quality, QualityModel>(Resources.Entities_Quality_Properties_DisposeCode_Label, x => x.Entity.DisposeCode, 15)
        };

            // Loading previously user saved fields

            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Gives each exported entity its QualityModel wrapper; with the default argument the model
        /// is built from null.
        /// </summary>
        public override QualityModel ModelBuilder(Quality entity = null)
        {
            return new QualityModel(entity);
        }

    }

    /// <summary>
    /// Takes two type parameters and has only an empty constructor. Because its arity differs, the
    /// one-parameter collection used for ExportableFields still resolves to
    /// System.Collections.ObjectModel.
    /// </summary>
    public class ObservableCollection<T1, T2>
    {
        public ObservableCollection()
        {
        }
    }
}
