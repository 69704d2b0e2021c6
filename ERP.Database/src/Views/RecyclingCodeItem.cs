/*
 * Row for a recycling code list, holding the same code, description, registration code and
 * percentage as the RecyclingCode entity but not its logo, deletion flag or timestamps. Setters
 * assign fields directly, with no SetProperty call.
 */
namespace ERP.Database.Views
{
    public class RecyclingCodeItem : BaseViewItem
    {
        #region Genera - 0.1
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _code;
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _registrationCode;
        public string RegistrationCode
        {
            get { return _registrationCode; }
            set { _registrationCode = value; }
        }

        /// <summary>
        /// This is a decimal, the same type as the entity's Percentage, so copying between the two
        /// keeps the exact value.
        /// </summary>
        private decimal _percentage;
        public decimal Percentage
        {
            get { return _percentage; }
            set { _percentage = value; }
        }
        #endregion
    }
}
