/*
 * Wraps a BomDetail entity for the UI, adding derived display values and label quantities that
 * raise change notifications. The derived values are the larger sheet dimension, the grammage of
 * the requested quality, translated combo box names and the certification description. Several
 * getters open their own short-lived database context or ComboBoxItemModel on every read, so each
 * binding read queries again. An entity property-change handler keeps FefcoBox in step with
 * FefcoBoxId and recomputes ConaiWeight from square metres times the production quality grammage.
 * GetEntity and GetEntities load untracked BomDetail rows through a fresh context, with optional
 * string include paths.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using EntityResources = ERP.Core.Properties.Resources;
using ERP.Domain.Interfaces;
using System.Data.Entity;
using System.Data.SqlClient;
using Notification.Wpf;
using static ERP.Core.Models.MachineModel;
using System.Windows.Controls;

namespace ERP.Core.Models
{
    public class BomDetailModel : BaseModel<BomDetail, IGenericTable<ITableField>>
    {
        #region PROPERTIES
        private bool _requestQualityIdFlag;
        /// <summary>
        /// A new wrapper is built on every read, and the as cast passes null when Table is not an
        /// ERP.Database.Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as ERP.Database.Table);
        /// <summary>
        /// Example: SheetLength 1200 and SheetWidth 800 give 1200, and SheetLength 700 with
        /// SheetWidth 900 gives 900; equal sides return SheetLength.
        /// </summary>
        public int MaxDimension => Entity.SheetLength < Entity.SheetWidth ? Entity.SheetWidth : Entity.SheetLength;
        public bool IsConaiTabVisible { get => true; }
        /// <summary>
        /// The value is recomputed on each read and the setter discards anything assigned; a null
        /// RequestQualityId is looked up as 0.
        /// </summary>
        public decimal RequestedQualityTotalGrammage { get => QualityModel.GetGrammage(Entity.RequestQualityId.GetValueOrDefault(), null); set { } }

        /// <summary>
        /// Both branches store the incoming value unchanged, null included, and the change is then
        /// announced.
        /// </summary>
        public int? StandardLabelQuantity
        {
            get => Entity.StandardLabelQuantity;
            set
            {
                if (value.HasValue)
                {
                    Entity.StandardLabelQuantity = (int)value;
                }
                else
                {
                    Entity.StandardLabelQuantity = (int?)null;
                }
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Same pattern as StandardLabelQuantity: the value, null included, is stored on the entity
        /// and the change is announced.
        /// </summary>
        public int? CustomLabelQuantity
        {
            get => Entity.CustomLabelQuantity;
            set
            {
                if (value.HasValue)
                {
                    Entity.CustomLabelQuantity = (int)value;
                }
                else
                {
                    Entity.CustomLabelQuantity = (int?)null;
                }
                NotifyPropertyChanged();
            }
        }
        public bool RequestQualityIdFlag
        {
            get => _requestQualityIdFlag;
            set
            {
                _requestQualityIdFlag = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Looks up the combo box item for BottlesSchemaId, using 0 when it is null, and returns
        /// its name translated through App.Resources, or an empty string when no item is found.
        /// </summary>
        public string BottlesSchemaNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var item = comboBoxItemModel.GetEntity(Entity.BottlesSchemaId.GetValueOrDefault());
                    if (item != null)
                    {
                        return App.Resources.GetByKey(item.Name);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Same lookup as BottlesSchemaNameResourceKey, but keyed on ObjectTypeId.
        /// </summary>
        public string ObjectTypeNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var item = comboBoxItemModel.GetEntity(Entity.ObjectTypeId.GetValueOrDefault());
                    if (item != null)
                    {
                        return App.Resources.GetByKey(item.Name);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Same lookup, keyed on BottleQuantityId.
        /// </summary>
        public string BottlesCapacitiesNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var item = comboBoxItemModel.GetEntity(Entity.BottleQuantityId.GetValueOrDefault());
                    if (item != null)
                    {
                        return App.Resources.GetByKey(item.Name);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// The entity constructor sets these four flags to true, while the parameterless
        /// constructor leaves them false.
        /// </summary>
        public bool SheetSizeIsEnabled { get; set; }
        public bool ToolSizeIsEnabled { get; set; }
        public bool PieceSizeIsEnabled { get; set; }
        public bool BoxInternalDimensionsIsEnabled { get; set; }
        /// <summary>
        /// When true, the property-change handler still computes the CONAI weight but does not
        /// store it on the entity.
        /// </summary>
        public bool IsCalculatingAfterFefcoBox { get; set; }
        public string CertificationDescription
        {
            get
            {
                // Because First is used, a non-zero CertificationId with no matching row throws
                // instead of returning an empty string.
                if (!Entity.CertificationId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var certification = dbContext.Certifications.Where(x => x.Id == Entity.CertificationId).First();
                        return certification.Description;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        #endregion

        #region CONSTRUCT
        /// <summary>
        /// Calls the base constructor without an entity and skips the flag setup done by the other
        /// constructor.
        /// </summary>
        public BomDetailModel() : base()
        {
        }

        /// <summary>
        /// A null argument is replaced by a new BomDetail, and for new entities an M2Unit change is
        /// raised so that listeners to that property run once at creation.
        /// </summary>
        public BomDetailModel(BomDetail entity = null) : base(entity ?? new BomDetail())
        {
            SheetSizeIsEnabled = true;
            ToolSizeIsEnabled = true;
            PieceSizeIsEnabled = true;
            BoxInternalDimensionsIsEnabled = true;

            if (Entity.IsNew)
            {
                Entity.NotifyPropertyChanged(nameof(BomDetail.M2Unit));
            }
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// Reacts to entity property changes: FefcoBoxId reloads the navigation entity, while
        /// M2Conai, ProductionQualityId or M2Unit recompute the CONAI weight.
        /// </summary>
        private void _onEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BomDetail.FefcoBoxId))
            {
                // Resolved through the shared App.DatabaseContext; FefcoBox becomes null when no
                // box has that id.
                Entity.FefcoBox = App.DatabaseContext.FefcoBoxes.FirstOrDefault(x => x.Id == Entity.FefcoBoxId);
            }
            else if (e.PropertyName == nameof(BomDetail.M2Conai) || e.PropertyName == nameof(BomDetail.ProductionQualityId) || e.PropertyName == nameof(BomDetail.M2Unit))
            {
                // Nothing is recomputed when no production quality is set, or when both M2Conai
                // and M2Unit are zero.
                if (Entity.ProductionQualityId != default(int))
                {
                    if (Entity.M2Conai != (decimal)0 || Entity.M2Unit != (decimal)0)
                    {
                        Quality quality = App.DatabaseContext.Qualities.Where(x => x.Id == Entity.ProductionQualityId).FirstOrDefault();
                        if (quality != null)
                        {
                            decimal fields = QualityModel.GetGrammage(Entity.ProductionQualityId, null);

                            // di solito si calcola al metro quadro ma se non è richiesto si può calcolare al pezzo
                            decimal conaiWeight;
                            // Example: M2Conai 0, M2Unit 0.5 and grammage 0.6 give 0.3; with
                            // M2Conai 0.4 the result is 0.24, since M2Conai wins whenever it is
                            // non-zero.
                            if (Entity.M2Conai == (decimal)0)
                            {
                                conaiWeight = Entity.M2Unit * fields;
                            }
                            else
                            {
                                conaiWeight = Entity.M2Conai * fields;
                            }

                            if (IsCalculatingAfterFefcoBox == false)
                            {
                                // The decimal count comes from settings, and Math.Round rounds
                                // midpoints to even by default, so with 2 decimals 0.245 becomes
                                // 0.24.
                                Entity.ConaiWeight = Math.Round(conaiWeight, AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber"));
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region BASE MODEL: IMPLEMENTATION

        /// <summary>
        /// Include paths are applied by name before filtering, and AsNoTracking returns an entity
        /// detached from the context disposed at the end of the method; the result is null when no
        /// row matches.
        /// </summary>
        public override BomDetail GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomDetail> query = dbContext.BomDetails;

                // Default includes.
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                var entity = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

                return entity;
            }
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, so the caller receives
        /// materialized, untracked entities.
        /// </summary>
        public override IEnumerable<BomDetail> GetEntities(System.Linq.Expressions.Expression<Func<BomDetail, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomDetail> query = dbContext.BomDetails;

                // Default includes.
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                IEnumerable<BomDetail> entities = query.Where(predicate).AsNoTracking().ToList();

                return entities;
            }
        }
        #endregion
    }
}
