namespace ERP.Core.ViewModels
{
	using System.Collections.ObjectModel;
	using Models;
	using ERP.Database;

	/// <summary>
	/// Represents the exchanges rates list's view model that's inside the currency detail page.
	/// </summary>
	public class ExchangeRatesInnerEditableListViewModel : BaseInnerEditableListViewModel<ExchangeRateModel, ExchangeRate>
	{
		/// <summary>
		/// Gets or sets the currency model.
		/// </summary>
		public CurrencyModel FatherModel { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ExchangeRatesInnerEditableListViewModel" /> class.
		/// </summary>
		/// <param name="currencyModel">The currency models of the list.</param>
		/// <param name="fatherCollection">The exchange rates collection of the currency.</param>
		/// <param name="dbContext">The currency detail page's database context.</param>
		public ExchangeRatesInnerEditableListViewModel(CurrencyModel currencyModel, ObservableCollection<ExchangeRate> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
		{
			// Add reads this model's entity for each new rate, so it must be set before Add is
			// called.
			this.FatherModel = currencyModel;
		}

		/// <inheritdoc/>
		public override ExchangeRateModel ModelBuilder(ExchangeRate entity)
		{
			return new ExchangeRateModel(entity);
		}

		/// <inheritdoc />
		public override void Add(object param)
		{
			// New rates start on today's date with the time cut off and are linked to the parent
			// currency.
			ExchangeRate exchangeRate = new ExchangeRate() { Currency = this.FatherModel.Entity, Date = System.DateTime.Now.Date };
			this.FatherCollection.Add(exchangeRate);
			this.NotifyPropertyChanged("ModelsList");
		}

		/// <inheritdoc />
		public override void Edit(ExchangeRateModel model)
		{
		}

		/// <inheritdoc />
		public override void Delete(ExchangeRateModel model)
		{
			this.FatherCollection.Remove(model.Entity);

			// An entity added to the collection but never tracked is Detached; removing it from
			// the set is skipped for that case and applies only to tracked entities.
			if (this.DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
			{
				this.DbContext.ExchangeRates.Remove(model.Entity);
			}

			this.NotifyPropertyChanged("ModelsList");
		}
	}
}
