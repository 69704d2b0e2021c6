/*
 * View item for one value of a calculation parameter. It stores a value string, a decimal
 * multiplier, and the id and description of a BctCalculationParam as plain copies. Nothing here
 * links it to a BctCalculationParamItem instance or keeps that description in step with the
 * parameter. Every setter only stores its value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    [Serializable]
    public class BctCalculationParamValueItem : BaseViewItem
    {
        #region Constructors

        public BctCalculationParamValueItem() : base()
        {
        }

        #endregion

        #region Properties

        private int _id;
        public override int Id { get => _id; set => _id = value; }

        private int _bctCalculationParamId;
        public int BctCalculationParamId { get => _bctCalculationParamId; set => _bctCalculationParamId = value; }

        private string _value;
        public string Value { get => _value; set => _value = value; }

        /// <summary>
        /// Being decimal, the multiplier holds base-ten fractions such as 0.1 exactly; nothing in
        /// this class applies it to anything.
        /// </summary>
        private decimal _multiplier;
        public decimal Multiplier { get => _multiplier; set => _multiplier = value; }

        private string _bctCalculationParamDescription;
        public string BctCalculationParamDescription { get => _bctCalculationParamDescription; set => _bctCalculationParamDescription = value; }


        #endregion
    }
}
