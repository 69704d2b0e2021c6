/*
 * Defines the quality search filters: text matches on code, description and related component
 * codes, an advanced flute choice, three ECT comparisons and, on some installations, a box/bag
 * type switch. InitializeViewModel creates the advanced filter control and a QualityFilterModel,
 * then builds the filter expressions. Those expressions capture that same model and this view
 * model's EctToFilter and FilteredIds, so they read the current values whenever they are
 * evaluated. FilteredIds turns the cached ECT values into the set of matching quality ids,
 * choosing the comparison by which ECT field is active. Because it looks the ECT fields up by
 * position, the order of the list is part of the contract.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Qualities;
using ERP.Core.ViewModels.Qualities;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class QualitiesFilterViewModel : BaseFilterViewModel<QualityModel, Quality>
    {
        public QualitiesFilterViewModel(Action filter) : base(filter) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Invoke blocks until the control is created on the UI thread, so AdvancedFilter is
            // set before the lines below run.
            Application.Current.Dispatcher.Invoke(() =>
            {
                AdvancedFilter = new QualitiesAdvancedFilter(this);
            });
            
            // This instance is captured by the flute predicate and is also the one stored in
            // FilterModel at the end, so values set through FilterModel are what the predicate
            // compares.
            var filterModel = new QualityFilterModel();

            // Order matters: FilteredIds reads entries 4 and 5 as the "ECT bigger than" and "ECT
            // less than" fields, so inserting or moving an entry above them changes which
            // comparison runs.
            FilterableFields = new List<FilterableField<Quality>>()
            {
                new FilterableField<Quality>(quality => quality.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Quality>(quality => quality.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<Quality>(quality => quality.FluteId == filterModel.FluteId && filterModel.FluteId != null || filterModel.FluteId == null, App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"), isActive: false, isAdvanced: true),
                new FilterableField<Quality>(quality =>
                    quality.Flute1.Code.Contains(MixedFilterString) ||
                    quality.Flute2.Code.Contains(MixedFilterString) ||
                    quality.Flute3.Code.Contains(MixedFilterString) ||
                    quality.Outerliner.Code.Contains(MixedFilterString) ||
                    quality.Innerliner1.Code.Contains(MixedFilterString) ||
                    quality.Innerliner2.Code.Contains(MixedFilterString) ||
                    quality.Innerliner3.Code.Contains(MixedFilterString) ||
                    quality.FluteDefinition.Code.Contains(MixedFilterString), App.Resources.GetByKey("Views.MainWindow.Menu.Items.FluteTransportCosts.Text"), isActive: false),

                new FilterableField<Quality>(quality => EctToFilter == null || (EctToFilter != null && FilteredIds.Contains(quality.Id)), App.Resources.GetByKey("Entities.Quality.Properties.EctBiggerThan.Label"), isActive: false, isAdvanced: true),
                new FilterableField<Quality>(quality => EctToFilter == null || (EctToFilter != null && FilteredIds.Contains(quality.Id)), App.Resources.GetByKey("Entities.Quality.Properties.EctLessThan.Label"), isActive: false, isAdvanced: true),
                new FilterableField<Quality>(quality => EctToFilter == null || (EctToFilter != null && FilteredIds.Contains(quality.Id)), App.Resources.GetByKey("Entities.Quality.Properties.EctEqualWithTolerance.Label"), isActive: false, isAdvanced: true)
            };

            // The type filters are added only when the installation is a bags factory and also one
            // of the other factory kinds.
            if (InstallationUtils.IsBagsFactory())
            {
                if(InstallationUtils.IsBoxFactory() || InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsFoldingCartonFactory())
                {
                    // O filtro padrão está associado ao campo caixa para manter a compatibilidade com o comportamento antigo.
                    // Não dá para alterar o padrão porque afetaria instancia já em produção
                    FilterableFields.Add(new FilterableField<Quality>(quality => quality.Type != QualityType.Bag, App.Resources.GetByKey("Entities.Quality.Properties.ShowBoxQuality.Label"), isActive: false, group: "TypeFilter"));
                    FilterableFields.Add(new FilterableField<Quality>(quality => quality.Type == QualityType.Bag, App.Resources.GetByKey("Entities.Quality.Properties.ShowBagQuality.Label"), isActive: false, group: "TypeFilter"));                    
                }
            }

            this.FilterModel = filterModel;
        }

        private decimal? _ectToFilter;
        public decimal? EctToFilter
        {
            get { return _ectToFilter; }
            set
            {
                _ectToFilter = value;
                NotifyPropertyChanged("EctToFilter");
                // FilteredIds depends on this value, so its change is raised too.
                NotifyPropertyChanged("FilteredIds");
            }
        }

        private decimal? _tolerance;
        public decimal? Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                NotifyPropertyChanged("Tolerance");
                // The tolerance feeds the band used by FilteredIds, so that change is raised as
                // well.
                NotifyPropertyChanged("FilteredIds");
            }
        }

        private Dictionary<int, decimal> _ects;
        /// <summary>
        /// Retorna uma Lista de chaves(Full ID da Qualidade) com os valores de Ect.
        /// </summary>
        public Dictionary<int, decimal> Ects
        {
            get
            {
                // Filled once on first read and never refreshed, so qualities saved after that are
                // not seen by the ECT filters.
                if (_ects == null)
                {
                    _ects = new Dictionary<int, decimal>();

                    // A separate context is opened and disposed just for this load.
                    using (var DbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var qualityModels = DbContext.Qualities
                            .Where(x => !x.IsDeleted).ToList()
                            .Select(x => new QualityModel(x)).ToList();

                        foreach (var qualityModel in qualityModels)
                            _ects.Add(qualityModel.Entity.Id, qualityModel.Ect.GetValueOrDefault());
                    }
                }

                return _ects;
            }
        }

        public List<int> FilteredIds
        {
            get
            {
                // The "bigger than" check runs before "less than", so if both are active only this
                // one applies.
                if (FilterableFields[4].IsActive)
                    return Ects.Where(x => x.Value >= EctToFilter).Select(x => x.Key).ToList();

                if (FilterableFields[5].IsActive)
                    return Ects.Where(x => x.Value <= EctToFilter).Select(x => x.Key).ToList();

                // The fallback is the tolerance band, as a percentage of EctToFilter. Example:
                // EctToFilter 10 and Tolerance 5 give bounds 9.5 and 10.5. If Tolerance or
                // EctToFilter is null, the bounds are null, every comparison is false and no ids
                // match.
                return Ects.Where(x =>
                {
                    var hundred = 100;
                    var result = (EctToFilter - ((EctToFilter * Tolerance) / hundred));

                    if (x.Value >= result)
                    {
                        var result1 = (EctToFilter + ((EctToFilter * Tolerance) / hundred));

                        return x.Value <= result1;
                    }

                    return false;

                }).Select(x => x.Key).ToList();
            }
        }
    }
}
