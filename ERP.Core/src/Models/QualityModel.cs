/*
 * Wraps a Quality entity for binding, validation and persistence, and derives display values from
 * the paper types referenced by its outerliner, flute and innerliner ids. Many derived getters
 * open a short-lived ErpDatabaseContainer on the selected connection string. A few of them (Table,
 * FirstPaperType, PaperTypesGrammageList, QualitySuppliersDescription) keep their first result in
 * a field. Grammage and recycled figures come from QualityHelper.IterateQualityPapers, and reading
 * TotalGrammage or CalculatedGrammage also stores a percentage in RecycledPerc. Layer id setters
 * write through to the entity and raise notifications for the values that depend on them, while
 * the nested QualityValidator enforces which layers must be present together. Static helpers look
 * up thickness, grammage and ECT by id, choose comparison brushes, and rewrite product data on BOM
 * components that use a quality.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Media;
using ERP.Core.Components;
using ZetaLongPaths;
using ERP.Core.Properties;
using ERP.Domain.ComboBoxItems;
namespace ERP.Core.Models
{
    /// <summary>
    /// Exposes the wrapped quality through Entity from BaseModel and layers computed, cached and
    /// notifying properties over it; the table type argument is resolved at run time from the
    /// Tables row whose EntityName is Quality.
    /// </summary>
    public class QualityModel : BaseModel<Quality, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Builds a new QualityModel for the production quality on every read, and returns null
        /// when ProductionQualityId is null or zero. The context is disposed as soon as the
        /// constructor returns, so the model holds only what the base constructor loaded with it.
        /// </summary>
        public QualityModel ProductionQualityModel
        {
            get
            {
                if (Entity.ProductionQualityId.IsNullOrZero()) return null;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return new QualityModel((int)Entity.ProductionQualityId, dbContext);
                }
            }
        }

        /// <summary>
        /// Table To which entity belongs
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Loads the Tables row once and keeps it in _table for the life of this model. Lazy
        /// loading is switched off before the query, so the returned entity does not reach for
        /// navigation properties through the context that is disposed right after. First throws
        /// when no row has EntityName equal to Quality.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(Quality)).First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// FullName and OrdersFullName below apply the identical rule, so the three return the same
        /// text only while they are edited together.
        /// </summary>
        public string FullNameOrders
        {
            get
            {
                // For the Calrafen customisation the code is always shown. Otherwise the
                // description is shown, falling back to the code when the description is empty.
                if (CustomizedCode.IsCalrafen()) return Entity.Code;
                // Example: Code "BC5" with an empty Description gives "BC5"; with Description
                // "Double wall" it gives "Double wall".
                return Entity.Description.IsNullOrEmpty() ? Entity.Code : Entity.Description;
            }
        }

        /// <summary>
        /// Same rule as FullNameOrders: the customisation check first, then the description with
        /// the code as fallback.
        /// </summary>
        public string FullName
        {
            get
            {
                if (CustomizedCode.IsCalrafen()) return Entity.Code;
                return Entity.Description.IsNullOrEmpty() ? Entity.Code : Entity.Description;
            }
        }

        public string OrdersFullName
        {
            get
            {
                if (CustomizedCode.IsCalrafen()) return Entity.Code;
                return Entity.Description.IsNullOrEmpty() ? Entity.Code : Entity.Description;
            }
        }

        /// <summary>
        /// Cache for FirstPaperType; once set, it is returned without looking at OuterlinerId
        /// again.
        /// </summary>
        private PaperType _firstPaperType = null;

        /// <summary>
        /// Resolves the outerliner paper type, and queries only when the entity's Outerliner
        /// navigation is empty but an OuterlinerId exists.
        /// </summary>
        public PaperType FirstPaperType
        {
            get
            {
                if (_firstPaperType == null)
                {
                    if (Entity.Outerliner == null && Entity.OuterlinerId.HasValue)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The loaded paper type is written back to Entity.Outerliner with
                            // ColorIdComboBoxItem included, so FirstPaperTypeColorName can read
                            // the colour without another query; AsNoTracking keeps it detached
                            // from the short-lived context.
                            Entity.Outerliner = dbContext.PaperTypes
                                .Include(nameof(PaperType.ColorIdComboBoxItem))
                                .Where(x => x.Id == Entity.OuterlinerId)
                                .AsNoTracking()
                                .FirstOrDefault();
                        }
                    }

                    // An Outerliner already present on the entity is taken as is, with no query.
                    _firstPaperType = Entity.Outerliner;
                }

                return _firstPaperType;
            }
        }

        public string FirstPaperTypeColorName
        {
            get
            {
                // Returns empty text when no outerliner resolves. Otherwise the colour item's
                // NameResourceKey is translated through App.Resources.
                if (FirstPaperType != null) return App.Resources.GetByKey(FirstPaperType.ColorIdComboBoxItem.NameResourceKey);
                return string.Empty;
            }
        }

        /// <summary>
        /// Colour of the last layer, in stacking order, that has an id. It is read only when
        /// FluteId is set; with no flute definition the result is empty text.
        /// </summary>
        public string LastPaperTypeColorName
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (Entity.FluteId.HasValue)
                    {
                        PaperType paperType = null;
                        // Each following check overwrites paperType, so the deepest set layer
                        // wins. With Outerliner, Flute1 and Innerliner1 set, the colour comes from
                        // Innerliner1; with only Outerliner set, it comes from Outerliner. First
                        // throws if an id has no matching row.
                        if (Entity.OuterlinerId.HasValue)
                        {
                            paperType = dbContext.PaperTypes.Where(x => x.Id == Entity.OuterlinerId).AsNoTracking().First();
                        }

                        if (Entity.Flute1Id.HasValue)
                        {
                            paperType = dbContext.PaperTypes.Where(x => x.Id == Entity.Flute1Id).AsNoTracking().First();
                        }

                        if (Entity.Innerliner1Id.HasValue)
                        {
                            paperType = dbContext.PaperTypes.Where(x => x.Id == Entity.Innerliner1Id).AsNoTracking().First();
                        }

                        if (Entity.Flute2Id.HasValue)
                        {
                            paperType = dbContext.PaperTypes.Where(x => x.Id == Entity.Flute2Id).AsNoTracking().First();
                        }

                        if (Entity.Innerliner2Id.HasValue)
                        {
                            paperType = dbContext.PaperTypes.Where(x => x.Id == Entity.Innerliner2Id).AsNoTracking().First();
                        }

                        if (Entity.Flute3Id.HasValue)
                        {
                            paperType = dbContext.PaperTypes.Where(x => x.Id == Entity.Flute3Id).AsNoTracking().First();
                        }

                        if (Entity.Innerliner3Id.HasValue)
                        {
                            paperType = dbContext.PaperTypes.Where(x => x.Id == Entity.Innerliner3Id).AsNoTracking().First();
                        }

                        if (paperType != null)
                        {
							// The colour is looked up in ComboBoxItems by the chosen paper type's
							// ColorId, and its NameResourceKey is translated through
							// App.Resources.
							var color = dbContext.ComboBoxItems.Where(x => x.Id == paperType.ColorId).FirstOrDefault();
                            return App.Resources.GetByKey(color.NameResourceKey);
                        }
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the flute definitions built by QualityHelper.GetFlutes from the entity. Without
        /// a FluteId it returns a three-slot array whose entries are all null.
        /// </summary>
        public FluteDefinition[] Flutes
        {
            get
            {
                if (FluteId != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return QualityHelper.GetFlutes(Entity, dbContext).ToArray();
                    }
                }

                return new FluteDefinition[3];
            }
        }

        /// <summary>
        /// Grammages of the Quality 
        /// </summary>
        public string PaperTypesGrammages
        {
            // Builds two text lines: the paper codes on the first, and on the second each paper's
            // grammage under its code followed by the total.
            get
            {
                StringBuilder paperCodes = new StringBuilder();
                StringBuilder paperGrammages = new StringBuilder();
                decimal totalGrammage = 0;
                QualityHelper.IterateQualityPapers(Entity, (paperType, fluteDefinition, grammage, rct) =>
                    {
                        totalGrammage += grammage;
                        // Each grammage is padded to its code's width plus two spaces, so the
                        // columns line up while the formatted number is no wider than that. Code
                        // "KR" with 120 gives "KR  " above "120 ". "N0" prints no decimals and
                        // uses the current culture's group separator.
                        paperGrammages.Append(grammage.ToString("N0").PadRight(paperType.Code.Length + 2));
                        paperCodes.Append(paperType.Code.PadRight(paperType.Code.Length + 2));
                    }, () =>
                    {
                        // The second callback passed to IterateQualityPapers appends "= total" and
                        // the localized Grammage label only when at least one code was written.
                        // Example: papers of 120 and 140 end the second line with "= 260" and the
                        // label.
                        if (!string.IsNullOrEmpty(paperCodes.ToString()))
                        {
                            paperGrammages.Append("= " + totalGrammage.ToString("N0") + " " + Resources.ResourceManager.GetString("Entities.Quality.Properties.Grammage.Label"));
                        }
                    });
                StringBuilder allString = new StringBuilder();
                allString.AppendLine(paperCodes.ToString());
                allString.AppendLine(paperGrammages.ToString());
                return allString.ToString();
            }
        }

        /// <summary>
        /// Cached list of layer grammages, filled on the first read and not rebuilt when the layer
        /// ids change afterwards.
        /// </summary>
        private List<int> _paperTypesGrammageList;

        public List<int> PaperTypesGrammageList
        {
            get
            {
                if (_paperTypesGrammageList == null)
                {
                    _paperTypesGrammageList = new List<int>();
                    QualityHelper.IterateQualityPapers(Entity, (paperType, fluteDefinition, grammage, rct) =>
                        {
                            // The (int) cast truncates toward zero, so 120.9 becomes 120. The null
                            // and true arguments are passed to IterateQualityPapers as they stand.
                            _paperTypesGrammageList.Add((int)grammage);
                        }, null, true);
                }

                return _paperTypesGrammageList;
            }
        }

        public decimal _totalGrammage;

        /// <summary>
        /// Total Grammage of the Quality, get it from Entity.Grammage if it's not null or 0.
        /// </summary>
        public decimal TotalGrammage
        {
            get
            {
                // Prefers the stored Entity.Grammage when it is neither null nor zero, and
                // otherwise falls back to CalculatedGrammage. Either path sets RecycledPerc, so
                // merely reading this property raises notifications for RecycledPerc and
                // RecycledGrams. Example: Grammage null, calculated 361 and RecycledGrams 166 give
                // RecycledPerc 166 / 361 × 100 ≈ 45.98.
                if (!Entity.Grammage.IsNullOrZero())
                {
                    // A negative stored grammage passes the null-or-zero test but fails > 0, so
                    // the percentage becomes 0 while the negative value is still returned.
                    RecycledPerc = Entity.Grammage.Value > 0 ? (RecycledGrams / Entity.Grammage.Value) * 100 : 0;
                    return Entity.Grammage.Value;
                }
                else
                {
                    // CalculatedGrammage is read twice here, and its own getter sets RecycledPerc
                    // before this line assigns the same figure again.
                    RecycledPerc = CalculatedGrammage > 0 ? (RecycledGrams / CalculatedGrammage) * 100 : 0;
                    return CalculatedGrammage;
                }
            }
            set
            {
                _totalGrammage = value;
                NotifyPropertyChanged(nameof(TotalGrammage));
            }
        }

        public decimal _calculatedGrammage;

        /// <summary>
        /// Calculated Grammage of the Quality
        /// </summary>
        public decimal CalculatedGrammage
        {
            // Sums the grammage of every layer reported by QualityHelper.IterateQualityPapers and
            // rounds the total. If any layer reports a null or zero grammage, the sum is dropped
            // in favour of the stored Entity.Grammage, or 0 when that is null.
            get
            {
                bool useStoredGrammage = false;
                decimal totalGrammage = 0;
                QualityHelper.IterateQualityPapers(Entity, (paperType, fluteDefinition, grammage, rct) =>
                    {
                        //Utilizzo il grammage storato se data la presenza di alcuni valori null o 0 non possono fare una somma corretta
                        useStoredGrammage = useStoredGrammage || grammage.IsNullOrZero();
                        totalGrammage += grammage;
                    });
                // Example: layers of 120.4, 100.3 and 140 sum to 360.7 and round to 361, while
                // layers of 120, 0 and 140 switch to the stored grammage. Math.Round on a decimal
                // sends midpoints to the even neighbour, so 360.5 gives 360.
                decimal value = useStoredGrammage ? Entity.Grammage.GetValueOrDefault() : Math.Round(totalGrammage);
                // Every read refreshes RecycledPerc from the value just computed, and uses 0 when
                // that value is not positive.
                RecycledPerc = value > 0 ? (RecycledGrams / value) * 100 : 0;
                return value;
            }
            set
            {
                _calculatedGrammage = value;
                NotifyPropertyChanged(nameof(CalculatedGrammage));
            }
        }

        /// <summary>
        /// Indica l'Ect della Qualità, se selezionata
        /// </summary>
        public decimal? _ect;

        public decimal? Ect
        {
            get
            {
                // Recomputed by QualityHelper.GetEct on every read. The layer id setters raise
                // this property's notification so bound views read it again.
                return QualityHelper.GetEct(base.Entity);
            }
            set
            {
                _ect = value;
                NotifyPropertyChanged(nameof(Ect));
            }
        }

        private decimal? _externalCobb;

        public decimal? ExternalCobb
        {
            get
            {
                // The outerliner's Cobb value is read from the database on every access while
                // OuterlinerId is neither null nor zero.
                if (!Entity.OuterlinerId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _externalCobb = dbContext.PaperTypes.Where(x => x.Id == Entity.OuterlinerId).Select(x => x.Cobb).FirstOrDefault();
                    }
                }
                return _externalCobb;
            }
        }

        private decimal? _internalCobb;

        public decimal? InternalCobb
        {
            // Takes the Cobb value of the innermost innerliner that is set, checking Innerliner3,
            // then Innerliner2, then Innerliner1; the outerliner is never considered. Example:
            // with Innerliner1 and Innerliner2 set, the Innerliner2 paper's value is returned.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.Innerliner3Id.IsNullOrZero())
                    {
                        _internalCobb = dbContext.PaperTypes.Where(x => x.Id == Entity.Innerliner3Id).Select(x => x.Cobb).FirstOrDefault();
                    }
                    else if (!Entity.Innerliner2Id.IsNullOrZero())
                    {
                        _internalCobb = dbContext.PaperTypes.Where(x => x.Id == Entity.Innerliner2Id).Select(x => x.Cobb).FirstOrDefault();
                    }
                    else if (!Entity.Innerliner1Id.IsNullOrZero())
                    {
                        _internalCobb = dbContext.PaperTypes.Where(x => x.Id == Entity.Innerliner1Id).Select(x => x.Cobb).FirstOrDefault();
                    }
                }

                return _internalCobb;
            }
        }

        /// <summary>
        /// Maps each of the seven layer names to whether that layer is enabled. Without a FluteId
        /// only Outerliner is on. A flute definition whose Flute text is one character long turns
        /// on Outerliner plus the one flute/innerliner pair at its Position. Any other definition,
        /// and a FluteId with no matching row, turns on all seven layers.
        /// </summary>
        public Dictionary<string, bool> EnabledFlutes
        {
            get
            {
                FluteDefinition fluteDefinition = null;
                if (base.Entity.FluteId != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        fluteDefinition = dbContext.FluteDefinitions.Where(x => x.Id == Entity.FluteId).AsNoTracking().FirstOrDefault();
                        if (fluteDefinition != null && fluteDefinition.Flute.Length == 1)
                        {
                            Dictionary<string, bool> enabledFlutes = new Dictionary<string, bool>();
                            // Example: Position 2 enables Outerliner, Flute2 and Innerliner2. A
                            // Position outside 1 to 3 matches no case and returns an empty
                            // dictionary.
                            switch (fluteDefinition.Position)
                            {
                                case 1:
                                    enabledFlutes.Add("Outerliner", true);
                                    enabledFlutes.Add("Flute1", true);
                                    enabledFlutes.Add("Innerliner1", true);
                                    enabledFlutes.Add("Flute2", false);
                                    enabledFlutes.Add("Innerliner2", false);
                                    enabledFlutes.Add("Flute3", false);
                                    enabledFlutes.Add("Innerliner3", false);
                                    break;
                                case 2:
                                    enabledFlutes.Add("Outerliner", true);
                                    enabledFlutes.Add("Flute1", false);
                                    enabledFlutes.Add("Innerliner1", false);
                                    enabledFlutes.Add("Flute2", true);
                                    enabledFlutes.Add("Innerliner2", true);
                                    enabledFlutes.Add("Flute3", false);
                                    enabledFlutes.Add("Innerliner3", false);

                                    break;
                                case 3:
                                    enabledFlutes.Add("Outerliner", true);
                                    enabledFlutes.Add("Flute1", false);
                                    enabledFlutes.Add("Innerliner1", false);
                                    enabledFlutes.Add("Flute2", false);
                                    enabledFlutes.Add("Innerliner2", false);
                                    enabledFlutes.Add("Flute3", true);
                                    enabledFlutes.Add("Innerliner3", true);
                                    break;
                            }
                            return enabledFlutes;
                        }

                        return new Dictionary<string, bool>()
                        {
                            {"Outerliner", true },
                            {"Flute1", true },
                            {"Innerliner1", true },
                            {"Flute2", true },
                            {"Innerliner2", true },
                            {"Flute3", true },
                            {"Innerliner3", true }
                        };
                    }
                }

                return new Dictionary<string, bool>()
                {
                    {"Outerliner", true },
                    {"Flute1", false },
                    {"Innerliner1", false },
                    {"Flute2", false },
                    {"Innerliner2", false },
                    {"Flute3", false },
                    {"Innerliner3", false }
                };
            }
        }

        /// <summary>
        /// Recycled share of the layer grammages. Each paper with a positive RecycledPercentage
        /// adds grammage × percentage / 100, and the total is rounded. Example: 120 at 80% and 140
        /// at 50% give 96 + 70 = 166. A paper with a null or zero percentage adds nothing.
        /// </summary>
        public decimal RecycledGrams
        {
            get
            {
                decimal grammageRecycled = 0;
                List<(PaperType paper, decimal grammage)> paperTypes = new List<(PaperType, decimal)>();
                QualityHelper.IterateQualityPapers(Entity, (paperType, fluteDefinition, grammage, rct) =>
                    {
                        if (paperType.RecycledPercentage != null && paperType.RecycledPercentage > 0)
                        {
                            paperTypes.Add((paperType, grammage));
                        }
                    });

                // An empty list skips the loop and leaves the total at 0.
                if (paperTypes.Any())
                {
                    foreach ((PaperType paperType, decimal grammage) in paperTypes)
                    {
                        grammageRecycled += (grammage * (paperType.RecycledPercentage.Value / 100));
                    }
                }

                return Math.Round(grammageRecycled);
            }
            set
            {
            }
        }

        private decimal? _recycledPerc;

        /// <summary>
        /// Holds the last percentage written by the grammage getters and is not computed on read.
        /// Setting it also notifies RecycledGrams, so views read both figures again together.
        /// </summary>
        public decimal? RecycledPerc
        {
            get
            {
                return _recycledPerc;
            }
            set
            {
                _recycledPerc = value;
                NotifyPropertyChanged(nameof(RecycledPerc));
                NotifyPropertyChanged(nameof(RecycledGrams));

            }
        }

        /// <summary>
        /// Same division as TotalGrammage without assigning RecycledPerc directly, although the
        /// fallback path reads CalculatedGrammage, whose getter does assign it. The result is an
        /// unrounded percentage of the stored or the calculated grammage.
        /// </summary>
        public decimal CalculatedRecycledPerc
        {
            get
            {
                if (!Entity.Grammage.IsNullOrZero())
                {
                    return Entity.Grammage.Value > 0 ? (RecycledGrams / Entity.Grammage.Value) * 100 : 0;
                }

                return CalculatedGrammage > 0 ? (RecycledGrams / CalculatedGrammage) * 100 : 0;
            }
        }

        /// <summary>
        /// Table Model To which entity belongs
        /// </summary>
        public TableModel TableModel => new TableModel(Table as ERP.Database.Table);

        private string _qualitySuppliersDescription;

        /// <summary>
        /// Lists the non-deleted suppliers of this quality as "Name1 - Description", one per entry
        /// joined with "\n", and caches the text after the first read.
        /// </summary>
        public string QualitySuppliersDescription
        {
            get
            {
                if (_qualitySuppliersDescription == null)
                {
                    // Setting the field to empty text before querying means that a quality with no
                    // suppliers is cached as empty text and is not queried again.
                    _qualitySuppliersDescription = string.Empty;
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var vals = dbContext.QualitySuppliers
                            .Include(nameof(QualitySupplier.Supplier))
                            .Where(x => !x.IsDeleted && x.QualityId == Entity.Id)
                            .Select(x => x.Supplier.Name1 + " - " + x.Description).ToList();
                        if (vals.Any())
                        {
                            _qualitySuppliersDescription = string.Join("\n", vals);
                        }
                    }
                }
                return _qualitySuppliersDescription;
            }
        }
        #region getters/setters multiflute grid

        /// <summary>
        /// Changing the flute definition clears all six flute and innerliner ids through their own
        /// setters. Each of those setters raises notifications for its id, CalculatedGrammage and
        /// Ect. The outerliner is kept. Flutes and EnabledFlutes are notified afterwards so the
        /// grid reads its definitions and enabled layers again; no notification is raised for
        /// FluteId itself.
        /// </summary>
        public int? FluteId
        {
            get { return base.Entity.FluteId; }
            set
            {
                base.Entity.FluteId = value;
                Flute1Id = null;
                Innerliner1Id = null;
                Flute2Id = null;
                Innerliner2Id = null;
                Flute3Id = null;
                Innerliner3Id = null;
                NotifyPropertyChanged(nameof(Flutes));
                NotifyPropertyChanged(nameof(EnabledFlutes));
            }
        }

        /// <summary>
        /// Writes through to the entity and notifies the id, CalculatedGrammage and Ect, which
        /// derive from the layer papers. The six setters below follow the same pattern.
        /// </summary>
        public int? OuterlinerId
        {
            get { return base.Entity.OuterlinerId; }
            set
            {
                base.Entity.OuterlinerId = value;
                NotifyPropertyChanged(nameof(OuterlinerId));
                NotifyPropertyChanged(nameof(CalculatedGrammage));
                NotifyPropertyChanged(nameof(Ect));
            }
        }

        public int? Flute1Id
        {
            get { return base.Entity.Flute1Id; }
            set
            {
                base.Entity.Flute1Id = value;
                NotifyPropertyChanged(nameof(Flute1Id));
                NotifyPropertyChanged(nameof(CalculatedGrammage));
                NotifyPropertyChanged(nameof(Ect));

            }
        }

        public int? Innerliner1Id
        {
            get { return base.Entity.Innerliner1Id; }
            set
            {
                base.Entity.Innerliner1Id = value;
                NotifyPropertyChanged(nameof(Innerliner1Id));
                NotifyPropertyChanged(nameof(CalculatedGrammage));
                NotifyPropertyChanged(nameof(Ect));

            }
        }

        public int? Flute2Id
        {
            get { return base.Entity.Flute2Id; }
            set
            {
                base.Entity.Flute2Id = value;
                NotifyPropertyChanged(nameof(Flute2Id));
                NotifyPropertyChanged(nameof(CalculatedGrammage));
                NotifyPropertyChanged(nameof(Ect));

            }
        }

        public int? Innerliner2Id
        {
            get { return base.Entity.Innerliner2Id; }
            set
            {
                base.Entity.Innerliner2Id = value;
                NotifyPropertyChanged(nameof(Innerliner2Id));
                NotifyPropertyChanged(nameof(CalculatedGrammage));
                NotifyPropertyChanged(nameof(Ect));

            }
        }

        public int? Flute3Id
        {
            get { return base.Entity.Flute3Id; }
            set
            {
                base.Entity.Flute3Id = value;
                NotifyPropertyChanged(nameof(Flute3Id));
                NotifyPropertyChanged(nameof(CalculatedGrammage));
                NotifyPropertyChanged(nameof(Ect));

            }
        }

        public int? Innerliner3Id
        {
            get { return base.Entity.Innerliner3Id; }
            set
            {
                base.Entity.Innerliner3Id = value;
                NotifyPropertyChanged(nameof(Innerliner3Id));
                NotifyPropertyChanged(nameof(CalculatedGrammage));
                NotifyPropertyChanged(nameof(Ect));

            }
        }


        #endregion getters/setters multiflute grid

        /// <summary>
        /// A call with no arguments binds to this parameterless constructor rather than to the
        /// optional-parameter one below.
        /// </summary>
        public QualityModel() : base() { }

        /// <summary>
        /// Loads the quality by id through the base class, using the caller's context.
        /// </summary>
        public QualityModel(int qualityId, ErpDatabaseContainer dbContext) : base(qualityId, dbContext) { }

        /// <summary>
        /// A null entity is replaced by a new Quality, so the base class always receives an
        /// instance.
        /// </summary>
        public QualityModel(Quality entity = null) : base(entity ?? new Quality()) { }

        /// <summary>
        /// Same as the id constructor, with extra include paths passed to the base class.
        /// </summary>
        public QualityModel(int qualityId, ErpDatabaseContainer dbContext, List<string> includes) : base(qualityId, dbContext, includes) { }

        /// <summary>
        /// Reads one quality by id in its own context and applies each include path in turn.
        /// AsNoTracking returns a detached entity, and the result is null when no row matches. A
        /// null defaultIncludes means no includes.
        /// </summary>
        public override Quality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Quality> query = dbContext.Qualities;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, so enumerating the returned
        /// sequence never touches the database.
        /// </summary>
        public override IEnumerable<Quality> GetEntities(Expression<Func<Quality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Quality> query = dbContext.Qualities;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// A detached entity is added as new; an attached one is saved with whatever changes the
        /// context tracks. SaveChanges returns the number of state entries written, and only a
        /// count of exactly 1 returns the entity; any other count returns null.
        /// </summary>
        public override Quality Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.Qualities.Add(base.Entity);
            var success = dbContext.SaveChanges();
            if (success == 1)
            {
                return base.Entity;
            }
            else return null;
        }

        /// <summary>
        /// Deletes by the current entity's Id through the overload below, which loads the row again
        /// in the given context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Uses the caller's context when given, and otherwise opens one and disposes only that
        /// one. First throws when no quality has the id. Returns true only when SaveChanges reports
        /// exactly one written entry.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool newContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newContext = true;
            }

            var changes = dbContext.Qualities.Where(x => x.Id == id).First();
            dbContext.Qualities.Remove(changes);

            var success = dbContext.SaveChanges();
            if (newContext)
            {
                dbContext.Dispose();
            }
            if (success == 1)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Creates a QualityValidator on first use, keeps it on the base Validator, and lets the
        /// base run it.
        /// </summary>
        public override bool Validate()
        {
            if (base.Validator == null)
            {
                base.Validator = new QualityValidator();
            }
            return base.Validate();
        }

        /// <summary>
        /// Typed on the base model so it can be assigned to base.Validator. Rules reach the quality
        /// through Entity, and only the final custom rule casts back to QualityModel.
        /// </summary>
        public class QualityValidator : AbstractValidator<BaseModel<Quality, IGenericTable<ITableField>>>
        {
            public QualityValidator()
            {
                // Code is required and at most 40 characters long; ShortCode may be empty but no
                // longer than 5 characters.
                RuleFor(qualityModel => qualityModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(40)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                RuleFor(qualityModel => qualityModel.Entity.ShortCode)
                    .MaximumLength(5)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.ShortCode.Label"));

                // NotEqual(0) on a nullable id lets null pass and rejects only 0, so an unset
                // layer is accepted here; the When blocks below decide when a layer must be
                // present.
                RuleFor(qualityModel => qualityModel.Entity.FluteId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));

                RuleFor(qualityModel => qualityModel.Entity.OuterlinerId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Outerliner.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Flute1Id)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute1.Label"));
                
                RuleFor(qualityModel => qualityModel.Entity.Innerliner1Id)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner1.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Flute2Id)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute2.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Innerliner2Id)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner2.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Flute3Id)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute3.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Innerliner3Id)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner3.Label"));

                RuleFor(qualityModel => qualityModel.Entity.IsRequestedQuality)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"));

                RuleFor(qualityModel => qualityModel.Entity.IsProductionQuality)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.IsProductionQuality.Label"));

                RuleFor(qualityModel => qualityModel.Entity.IsWaterproof)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.IsWaterproof.Label"));

                // ScalePrecision(7, 17) allows at most 17 digits in total, with at most 7 of them
                // after the decimal point.
                RuleFor(qualityModel => qualityModel.Entity.MinimumFinishedGoodM2Price)
                    .ScalePrecision(7, 17)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.MinimumFinishedGoodM2Price.Label"));

                RuleFor(qualityModel => qualityModel.Entity.MinimumSheetsFinishedGoodM2Price)
                    .ScalePrecision(7, 17)
                    .WithName(App.Resources.GetByKey("Entities.Quality.Properties.MinimumSheetsFinishedGoodM2Price.Label"));


                // Two adjacent flutes require the innerliner between them: Flute1 with Flute2
                // makes Innerliner1 mandatory, and Flute2 with Flute3 makes Innerliner2 mandatory.
                When(qualityModel => qualityModel.Entity.Flute1Id.HasValue && qualityModel.Entity.Flute2Id.HasValue, () =>
                {
                    RuleFor(qualityModel => qualityModel.Entity.Innerliner1Id)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner1.Label"));
                });

                When(qualityModel => qualityModel.Entity.Flute2Id.HasValue && qualityModel.Entity.Flute3Id.HasValue, () =>
                {
                    RuleFor(qualityModel => qualityModel.Entity.Innerliner2Id)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner2.Label"));
                });

                // Any flute or innerliner being set makes the outerliner mandatory.
                When(qualityModel => qualityModel.Entity.Innerliner1Id.HasValue
                || qualityModel.Entity.Innerliner2Id.HasValue
                || qualityModel.Entity.Innerliner3Id.HasValue
                || qualityModel.Entity.Flute1Id.HasValue
                || qualityModel.Entity.Flute2Id.HasValue
                || qualityModel.Entity.Flute3Id.HasValue, () =>
                {
                    RuleFor(qualityModel => qualityModel.Entity.OuterlinerId)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Outerliner.Label"));
                });

                // Each innerliner requires its matching flute: Innerliner1 needs Flute1,
                // Innerliner2 needs Flute2, and Innerliner3 needs Flute3.
                When(qualityModel => qualityModel.Entity.Innerliner1Id.HasValue, () =>
                {
                    RuleFor(qualityModel => qualityModel.Entity.Flute1Id)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute1.Label"));
                });

                When(qualityModel => qualityModel.Entity.Innerliner2Id.HasValue, () =>
                {
                    RuleFor(qualityModel => qualityModel.Entity.Flute2Id)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute2.Label"));
                });

                When(qualityModel => qualityModel.Entity.Innerliner3Id.HasValue, () =>
                {
                    RuleFor(qualityModel => qualityModel.Entity.Flute3Id)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute3.Label"));
                });

                // Compares the paper count from QualityHelper.GetPapersCount with the flute
                // definition's PapersNumber. The check is skipped when FluteId is null, or when
                // the definition is deleted, missing, or has a null or zero count.
                RuleFor(qualityModel => qualityModel as QualityModel)
                    .Custom((qualityModel, context) =>
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (qualityModel.FluteId != null)
                            {
                                int? papers = dbContext.FluteDefinitions.Where(x => !x.IsDeleted && x.Id == qualityModel.FluteId).Select(x => x.PapersNumber).FirstOrDefault();
                                int innerlinersUsed = QualityHelper.GetPapersCount(qualityModel.Entity);
                                // With the FluteDefinitions.EnableFluteControl setting on, the
                                // counts must match exactly; with it off, one paper fewer is also
                                // accepted. Example: PapersNumber 5 accepts only 5 when the
                                // setting is on, and 5 or 4 when it is off; 3 fails either way. A
                                // missing resource text becomes an empty message.
                                if (AppSettings.GetValue<bool>("FluteDefinitions.EnableFluteControl"))
                                {
                                    if (!papers.IsNullOrZero())
                                    {
                                        if (papers != innerlinersUsed)
                                        {
                                            context.AddFailure(Resources.Validator_ValidationRules_Custom_QualityModel_NumberOfPapers ?? "");
                                        }
                                    }
                                }
                                else if (!papers.IsNullOrZero())
                                {
                                    if (papers != innerlinersUsed
                                        && (papers - 1) != innerlinersUsed)
                                    {
                                        context.AddFailure(Resources.Validator_ValidationRules_Custom_QualityModel_NumberOfPapers ?? "");
                                    }
                                }
                            }
                        }
                    });
            }
        }

        public static void UpdateBomComponentsProductDescriptions(int qualityId, ErpDatabaseContainer dbContext, List<int> sourceCollection = null)
        {
            // Loads the quality by id in the caller's context and hands it to the overload below.
            // An unknown id yields null, which that overload ignores.
            UpdateBomComponentsProductDescriptions(dbContext.Qualities.FirstOrDefault(x => x.Id == qualityId), dbContext, sourceCollection);
        }

        /// <summary>
        /// Updates the products of BOM components whose BOM detail uses this quality as production
        /// quality, then writes them with a single SaveChanges on the caller's context. Nothing
        /// happens when quality or dbContext is null.
        /// </summary>
        public static void UpdateBomComponentsProductDescriptions(Quality quality, ErpDatabaseContainer dbContext, List<int> sourceCollection = null)
        {
            if (quality == null || dbContext == null)
                return;
            List<int> productTypeDescriptionUpdate = new List<int>()
            {
                ProductGroupProductTypes.SemifinishedSheets,
                ProductGroupProductTypes.CorrugatedSheet
            };
            // Only non-deleted components that have a BomRoutingId are considered.
            var query = dbContext.BomComponents.Where(x => x.Bom.BomDetail.ProductionQualityId == quality.Id && !x.IsDeleted && x.BomRoutingId != null);
            // A component without its own BomId takes the BomId of its BomAlternativeCycle. The
            // anonymous projection is materialised first and only then turned into tuples, since
            // LINQ to Entities does not translate value-tuple construction.
            List<(int BomId, Product Product, int ProductTypeId, int dim1, int dim2)> BomComponents = query.Select(y => new
            {
                BomId = y.BomId == null ? y.BomAlternativeCycle.BomId : y.BomId.Value,
                y.Product,
                y.Product.ProductGroup.Material.ProductTypeId,
                dim1 = y.Bom.BomDetail.SheetWidth,
                dim2 = y.Bom.BomDetail.SheetLength,
            }).ToList().Select(y => (y.BomId, y.Product, y.ProductTypeId, y.dim1, y.dim2)).ToList();
            if (sourceCollection != null && sourceCollection.Any())
            {
                // Iterates over a ToList copy so entries can be removed from BomComponents during
                // the loop. A null or empty sourceCollection applies no filter and keeps every
                // component.
                foreach ((int BomId, Product Product, int ProductTypeId, int dim1, int dim2) tuple in BomComponents.ToList())
                {
                    if (!sourceCollection.Contains(tuple.BomId))
                        BomComponents.Remove(tuple);
                }
            }
            // The products come from a tracking query on dbContext, so the assignments below are
            // saved by the SaveChanges at the end.
            foreach ((int BomId, Product Product, int ProductTypeId, int dim1, int dim2) tuple in BomComponents)
            {
                // The finite-group check comes first: such a product receives the quality id, and
                // its description is left unchanged.
                if (ProductGroupModel.IsFiniteProductGroup(tuple.Product.ProductGroupId, out _))
                {
                    tuple.Product.QualityId = quality.Id;
                }
                else if (productTypeDescriptionUpdate.Contains(tuple.ProductTypeId))
                {
                    // Example: quality code "BC5" with an 800 by 1200 sheet gives "BC5 800 x
                    // 1200".
                    tuple.Product.Description1 = $"{quality.Code} {tuple.dim1} x {tuple.dim2}";
                }
            }
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Returns null for Id 0 without a query; otherwise it reads Thickness from the quality
        /// row.
        /// </summary>
        public static decimal? GetThickness(int Id)
        {
            if (Id != 0)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Quality defaultVal = dbContext.Qualities.Where(x => x.Id == Id).AsNoTracking().FirstOrDefault();
                    return defaultVal.Thickness;
                }
            }
            else return null;
        }

        /// <summary>
        /// A product with a non-zero Grammage takes priority and is cast to int, so 245.8 returns
        /// 245. Otherwise the quality's TotalGrammage is used, with the stored grammage first and
        /// the layer sum second. Id 0 returns 0 without reading anything.
        /// </summary>
        public static decimal GetGrammage(int Id, int? productId = null)
        {
            if (Id != 0)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!productId.IsNullOrZero())
                    {
                        var prodGrammage = dbContext.Products.Where(x => x.Id == productId).Select(x => x.Grammage).FirstOrDefault();
                        if (!prodGrammage.IsNullOrZero())
                            return (int)prodGrammage;
                    }
                    Quality defaultVal = dbContext.Qualities.Where(x => x.Id == Id).AsNoTracking().FirstOrDefault();
                    // The temporary model is disposed after use, and the RecycledPerc set by
                    // TotalGrammage lives only on that model.
                    using (var qualityModel = new QualityModel(defaultVal))
                    {
                        return qualityModel.TotalGrammage;
                    }
                }
            }
            else return 0M;
        }

        /// <summary>
        /// Id 0 and sheeting qualities both return 0. Any other quality returns its computed Ect,
        /// which is nullable.
        /// </summary>
        public static decimal? GetEtc(int Id)
        {
            if (Id != 0)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Quality defaultVal = dbContext.Qualities.Where(x => x.Id == Id).AsNoTracking().FirstOrDefault();
                    if (defaultVal.Type == QualityType.Sheeting)
                        return 0;
                    using (var qualityModel = new QualityModel(defaultVal))
                    {
                        return qualityModel.Ect;
                    }
                }
            }
            else return 0M;
        }

        /// <summary>
        /// Light green when both ECT values exist and the production value is at least the
        /// requested one, for example 7.5 against 7.0; transparent otherwise.
        /// </summary>
        public static Brush GetECTBackground(decimal? ProductionQualityEct, decimal? RequestedQualityEct)
        {
            if (ProductionQualityEct.HasValue && RequestedQualityEct.HasValue)
            {
                if (ProductionQualityEct.Value >= RequestedQualityEct.Value)
                {
                    return Brushes.LightGreen;
                }
                else
                {
                    return Brushes.Transparent;
                }
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        /// <summary>
        /// Grammage is compared in the opposite direction: light green when the production grammage
        /// is not above the requested one, for example 440 against 450, and only when both values
        /// are positive.
        /// </summary>
        public static Brush GetGrammageBackground(decimal ProductionQualityTotalGrammage, decimal RequestedQualityTotalGrammage)
        {
            if (ProductionQualityTotalGrammage > 0 && RequestedQualityTotalGrammage > 0)
            {
                if (ProductionQualityTotalGrammage <= RequestedQualityTotalGrammage)
                {
                    return Brushes.LightGreen;
                }
                else
                {
                    return Brushes.Transparent;
                }
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        /// <summary>
        /// Foreground counterpart of GetGrammageBackground with the same test, giving
        /// MediumSeaGreen when it passes and black otherwise.
        /// </summary>
        public static Brush GetGrammageForeground(decimal ProductionQualityTotalGrammage, decimal RequestedQualityTotalGrammage)
        {
            if (ProductionQualityTotalGrammage > 0 && RequestedQualityTotalGrammage > 0)
            {
                if (ProductionQualityTotalGrammage <= RequestedQualityTotalGrammage)
                {
                    return Brushes.MediumSeaGreen;
                }
                else
                {
                    return Brushes.Black;
                }
            }
            else
            {
                return Brushes.Black;
            }
        }
    }
}
