/*
 * Plain data holder: five string properties, each stored through BaseEntity.SetProperty with no
 * parsing, padding or format check, so any string, including null or empty, is kept as given.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A bank with its ABI and CAB codes, account number and IBAN.
    /// </summary>
    public class Bank : BaseEntity
    {
        private string _abi;
        private string _cab;
        private string _description;
        private string _accountNumber;
        /// <summary>
        /// Kept apart from the ABI, CAB and account number; nothing here derives it from them or
        /// checks that they agree.
        /// </summary>
        private string _iban;

        public string Abi
        {
            get { return _abi; }
            set { SetProperty(ref _abi, value); }
        }

        public string Cab
        {
            get { return _cab; }
            set { SetProperty(ref _cab, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
            set { SetProperty(ref _accountNumber, value); }
        }

        public string Iban
        {
            get { return _iban; }
            set { SetProperty(ref _iban, value); }
        }
    }
}
