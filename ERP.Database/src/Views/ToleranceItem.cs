/*
 * Holds one tolerance entry tied to a customer by code and three name lines. It has a numeric type
 * and separate under and over tolerance percentages.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class ToleranceItem : BaseViewItem
    {
        private int _id;
        private int _type;
        private string _customerCode;
        private string _customerName1;
        private string _customerName2;
        private string _customerName3;
        private decimal _underTolerancePercent;
        private decimal _overTolerancePercent;
        public override int Id { get { return this._id; } set { this._id = value; } }
        /// <summary>
        /// Type is a plain int, and no enum or range check limits its values here.
        /// </summary>
        public int Type { get => _type; set => _type = value; }
        public string CustomerCode { get => _customerCode; set => _customerCode = value; }
        public string CustomerName1 { get => _customerName1; set => _customerName1 = value; }
        public string CustomerName2 { get => _customerName2; set => _customerName2 = value; }
        public string CustomerName3 { get => _customerName3; set => _customerName3 = value; }
        /// <summary>
        /// Both percentages are plain decimals that read 0 when unset. Nothing makes either one
        /// non-negative or relates the two to each other.
        /// </summary>
        public decimal UnderTolerancePercent { get => _underTolerancePercent; set => _underTolerancePercent = value; }

        public decimal OverTolerancePercent { get => _overTolerancePercent; set => _overTolerancePercent = value; }
    }

}
