/*
 * Holds one budget amount for a cost center, identified by its id, code and description, for a
 * year and an optional month, in plain field-backed properties.
 */
namespace ERP.Database.Views
{
    public class CostCenterBudgetItem : BaseViewItem
    {
        private int _id;
        private int _costCenterId;
        private string _code;
        private string _description;
        private int _year;
        /// <summary>
        /// Nullable, so a budget row can carry a year with no month set.
        /// </summary>
        private int? _month;
        private decimal _budget;

		public override int Id
		{
			get => _id;
			set => _id = value;
		}
        public int CostCenterId
		{
			get => _costCenterId;
			set => _costCenterId = value;
		}
        public string Code
		{
			get => _code;
			set => _code = value;
		}
        public string Description
		{
			get => _description;
			set => _description = value;
		}
        public int Year
		{
			get => _year;
			set => _year = value;
		}
        public int? Month
		{
			get => _month;
			set => _month = value;
		}
        public decimal Budget
		{
			get => _budget;
			set => _budget = value;
		}

    }
}
