/*
 * Keeps a list of ConaiCodificationPrice rows that are edited inline inside the parent's
 * FatherCollection. Adding appends a new row dated today. Deleting removes the row from the
 * collection and, if the context tracks it, from DbContext. Both raise a ModelsList change
 * notification so bound views refresh.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class ConaiCodificationPricesInnerEditableListViewModel : BaseInnerEditableListViewModel<ConaiCodificationPriceModel, ConaiCodificationPrice>
	{
		public ConaiCodificationPricesInnerEditableListViewModel(ObservableCollection<ConaiCodificationPrice> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
		{
		}

		public override ConaiCodificationPriceModel ModelBuilder(ConaiCodificationPrice entity)
		{
			return new ConaiCodificationPriceModel(entity);
		}

		public override void Add(object param)
		{
			ConaiCodificationPrice conaiCodificationPrice = new ConaiCodificationPrice();
			// The new row starts with today's date at midnight. It is only appended to
			// FatherCollection and is not added to DbContext here.
			conaiCodificationPrice.Date = System.DateTime.Today;

			FatherCollection.Add(conaiCodificationPrice);
			NotifyPropertyChanged("ModelsList");
		}

		public override void Edit(ConaiCodificationPriceModel model)
		{
		}

		public override void Delete(ConaiCodificationPriceModel model)
		{
			FatherCollection.Remove(model.Entity);

			// Rows the context reports as Detached are only dropped from the collection. Rows in
			// any other state are also marked for removal in DbContext.
			if (DbContext.Entry(model.Entity).State != EntityState.Detached)
			{
				DbContext.ConaiCodificationPrices.Remove(model.Entity);
			}
			NotifyPropertyChanged("ModelsList");
		}
	}
}
