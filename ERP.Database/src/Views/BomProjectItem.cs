/*
 * Row for a BOM project list that puts the project's code, date and first description together
 * with its customer's id, code and three name parts. Unlike the entity classes, every setter
 * assigns its field directly with no SetProperty call.
 */
using System;

namespace ERP.Database.Views
{
    public class BomProjectItem : BaseViewItem
    {
        #region Genera - 0.2
        private int _id;

        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _customerId;
        public int CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        /// <summary>
        /// The customer name is held as three separate string parts, each possibly null, and this
        /// class has no combined name property.
        /// </summary>
        private string _customerName1;
        public string CustomerName1
        {
            get { return _customerName1; }
            set { _customerName1 = value; }
        }

        private string _customerName2;
        public string CustomerName2
        {
            get { return _customerName2; }
            set { _customerName2 = value; }
        }

        private string _customerName3;
        public string CustomerName3
        {
            get { return _customerName3; }
            set { _customerName3 = value; }
        }

        private string _code;
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// The date is non-nullable, so a row built without one holds DateTime.MinValue.
        /// </summary>
        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        private string _description1;
        public string Description1
        {
            get { return _description1; }
            set { _description1 = value; }
        }

        private string _customerCode;
        public string CustomerCode
        {
            get { return _customerCode; }
            set { _customerCode = value; }
        }
        #endregion
    }
}
