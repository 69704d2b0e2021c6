/*
 * Holds the rows and date range of a subcontractor transaction report so that they can be handed
 * to the PDF exporter as one data source. The constructor only stores what it is given.
 * ProductionOrderRowModelsList derives the production order rows from those rows. The object reads
 * nothing from the database: every data-access and Duplicate override it declares throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public class SubcontractorProductTransactionRowReportModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        private ObservableCollection<ProductTransactionRowModel> _modelsList;

        private DateTime? _startDate;

        private DateTime? _endDate;

        private ObservableCollection<ProductionOrderRowModel> _productionOrderRowModelsList;

        public ObservableCollection<ProductTransactionRowModel> ModelsList
        {
            get
            {
                return _modelsList;
            }
            set
            {
                _modelsList = value;
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
            }
        }

        public ObservableCollection<ProductionOrderRowModel> ProductionOrderRowModelsList
        {
            get
            {
                if (_productionOrderRowModelsList == null)
                {
                    // Built once on first read and then cached, so later changes to ModelsList are
                    // not reflected here. ModelsList must be set before this is read, or Select
                    // throws ArgumentNullException. Distinct compares the ProductionOrderRow
                    // entities with their own equality, so rows sharing one production order row
                    // yield one model.
                    _productionOrderRowModelsList = new ObservableCollection<ProductionOrderRowModel>((from x in ModelsList.Select((ProductTransactionRowModel x) => x.Entity.ProductionOrderRow).Distinct()
                        select new ProductionOrderRowModel(x)).AsEnumerable());
                }

                return _productionOrderRowModelsList;
            }
        }

        public SubcontractorProductTransactionRowReportModel()
        {
        }

        /// <summary>
        /// The base receives a new, empty ProductTransactionRow. The report data lives only in the
        /// three properties set here, not in that entity.
        /// </summary>
        public SubcontractorProductTransactionRowReportModel(ObservableCollection<ProductTransactionRowModel> modelsList, DateTime? startDate, DateTime? endDate)
            : base(new ProductTransactionRow())
        {
            ModelsList = modelsList;
            StartDate = startDate;
            EndDate = endDate;
        }

        /// <summary>
        /// The data comes from the caller rather than a query, so this override and the ones after
        /// it refuse every lookup or copy.
        /// </summary>
        public override ProductTransactionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            throw new NotSupportedException();
        }

        public override IEnumerable<ProductTransactionRow> GetEntities(Expression<Func<ProductTransactionRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            throw new NotSupportedException();
        }

        public override ProductTransactionRow Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotSupportedException();
        }

        public override ProductTransactionRow Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override ProductTransactionRow Duplicate(ProductTransactionRow entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }
    }
}
