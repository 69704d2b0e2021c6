using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The rows of one production job (JobNumber) of an order, by their place in the job.
    /// </summary>
    public class ProductionOrderJob : INotifyPropertyChanged
    {
        public int JobNumber { get; set; }

        public ObservableCollection<ProductionOrderRowCollectionItemViewModel> ProductionOrderRowCollectionItemViewModels { get; } = new ObservableCollection<ProductionOrderRowCollectionItemViewModel>();

        /// <summary>
        /// The job's rows may be deleted only when their requirements may be cleared.
        /// </summary>
        public bool CanClearRequirements => RequirementModel.CanClearRequirements(ProductionOrderRowCollectionItemViewModels.Select(x => x.Model.Entity).ToList());

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The production rows of an order editor, edited in place and shown by job. A product changed
    /// on a row and a production date changed on a row are handed to the order editor through the
    /// callbacks it gives (to update the sales twin).
    /// </summary>
    public class ProductionOrderRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        public Order FatherEntity { get; set; }

        private readonly Action<ProductionOrderRowCollectionItemViewModel> _updateField;
        private readonly Action<ProductionOrderRowCollectionItemViewModel, bool> _updateDateFromProduction;

        private ObservableCollection<ProductionOrderJob> _productionOrderJobs;

        /// <summary>
        /// Built from FatherCollection (rows not deleted, by job and place in the job) on first read;
        /// Add and the deletes keep it in step with FatherCollection.
        /// </summary>
        public ObservableCollection<ProductionOrderJob> ProductionOrderJobs
        {
            get
            {
                if (_productionOrderJobs == null)
                {
                    _productionOrderJobs = new ObservableCollection<ProductionOrderJob>();
                    foreach (var jobRows in FatherCollection.Where(Predicate).GroupBy(x => x.JobNumber).OrderBy(x => x.Key))
                    {
                        var job = new ProductionOrderJob { JobNumber = jobRows.Key };
                        foreach (var row in jobRows.OrderBy(x => x.JobRowNumber))
                        {
                            job.ProductionOrderRowCollectionItemViewModels.Add(CollectionItemViewModelBuilder(ModelBuilder(row)));
                        }

                        _productionOrderJobs.Add(job);
                    }
                }

                return _productionOrderJobs;
            }
        }

        public ProductionOrderRowsInnerEditableListViewModel(Order fatherEntity, ObservableCollection<ProductionOrderRow> fatherCollection, ErpDatabaseContainer dbContext,
            Action<ProductionOrderRowCollectionItemViewModel> updateField, Action<ProductionOrderRowCollectionItemViewModel, bool> updateDateFromProduction)
            : base(fatherCollection, dbContext)
        {
            FatherEntity = fatherEntity;
            _updateField = updateField;
            _updateDateFromProduction = updateDateFromProduction;
        }

        public override ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity)
        {
            return new ProductionOrderRowModel(entity);
        }

        public ProductionOrderRowCollectionItemViewModel CollectionItemViewModelBuilder(ProductionOrderRowModel model)
        {
            var item = new ProductionOrderRowCollectionItemViewModel(this, model, Window, DbContext, FatherEntity);
            item.PropertyChanged += OnItemPropertyChanged;
            return item;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (ProductionOrderRowCollectionItemViewModel)sender;
            if (e.PropertyName == nameof(ProductionOrderRowCollectionItemViewModel.ProductId))
            {
                _updateField?.Invoke(item);
            }
            else if (e.PropertyName == nameof(ProductionOrderRowCollectionItemViewModel.ProductionDate))
            {
                _updateDateFromProduction?.Invoke(item, false);
            }
        }

        /// <summary>
        /// Adds the given row model, or a new row, to the order and to the list: into the job given
        /// (after its last row), else as a new job. Its row number follows the order's last one.
        /// </summary>
        public override void Add(object param)
        {
            var job = param as ProductionOrderJob;
            var model = param as ProductionOrderRowModel ?? ModelBuilder(new ProductionOrderRow { ProductionDate = DateTime.Today });
            var rows = FatherCollection.Where(Predicate).ToList();
            model.Entity.RowNumber = rows.Any() ? rows.Max(x => x.RowNumber) + 1 : 0;
            if (job == null)
            {
                job = new ProductionOrderJob { JobNumber = rows.Any() ? rows.Max(x => x.JobNumber) + 1 : 0 };
                ProductionOrderJobs.Add(job);
            }

            model.Entity.JobNumber = job.JobNumber;
            model.Entity.JobRowNumber = job.ProductionOrderRowCollectionItemViewModels.Any()
                ? job.ProductionOrderRowCollectionItemViewModels.Max(x => x.Model.Entity.JobRowNumber) + 1
                : 0;

            FatherCollection.Add(model.Entity);
            job.ProductionOrderRowCollectionItemViewModels.Add(CollectionItemViewModelBuilder(model));
        }

        public override void Edit(ProductionOrderRowModel model)
        {
        }

        /// <summary>
        /// Takes the row out of the order and of its job (the job goes when it has no row left); a
        /// row already saved is also removed from the context, and an unsaved one detached from it.
        /// </summary>
        public override void Delete(ProductionOrderRowModel model)
        {
            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
                DbContext.ProductionOrderRows.Remove(model.Entity);
            FatherCollection.Remove(model.Entity);

            foreach (var job in ProductionOrderJobs.ToList())
            {
                var item = job.ProductionOrderRowCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity == model.Entity);
                if (item == null)
                    continue;

                item.PropertyChanged -= OnItemPropertyChanged;
                job.ProductionOrderRowCollectionItemViewModels.Remove(item);
                if (!job.ProductionOrderRowCollectionItemViewModels.Any())
                    ProductionOrderJobs.Remove(job);
            }
        }

        /// <summary>
        /// [job] deletes all the rows of the job, [job, row model] that row only.
        /// </summary>
        public void DeleteRowOrJob(List<object> param)
        {
            if (param.Count == 1 && param[0] is ProductionOrderJob job)
            {
                foreach (var item in job.ProductionOrderRowCollectionItemViewModels.ToList())
                {
                    Delete(item.Model);
                }
            }
            else if (param.Count > 1 && param[1] is ProductionOrderRowModel model)
            {
                Delete(model);
            }
        }

        /// <summary>
        /// Opens the production date editor of the row, when its production date may be edited; a
        /// date changed there reaches the order editor through the row.
        /// </summary>
        public void OpenProductionDateEditor(ProductionOrderRowCollectionItemViewModel productionOrderRowCollectionItemViewModel, bool isSecureFieldEnabled)
        {
            if (!isSecureFieldEnabled)
                return;

            var child = new Child(new ProductionDateEditor(productionOrderRowCollectionItemViewModel))
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = System.Windows.WindowState.Maximized
            };
            WindowsManager.OpenWindowDialog(child, Window, $"{FatherEntity?.DocumentNumber}.{productionOrderRowCollectionItemViewModel.Model.Entity.RowNumber + 1:00}");
        }

        /// <summary>
        /// Drops the jobs shown, so they are built again from the order's rows on the next read.
        /// </summary>
        public void ClearCollection()
        {
            _productionOrderJobs = null;
            NotifyPropertyChanged(nameof(ProductionOrderJobs));
        }
    }
}
