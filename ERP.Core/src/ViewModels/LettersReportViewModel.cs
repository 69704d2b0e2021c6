/*
 * Collects the addressees of a batch of letters and the values they all share. The add commands
 * are enabled only while a customer or supplier id is chosen. They load that party, with its city
 * and province, from a short-lived context and wrap it in a new LetterModel. CreateReport then
 * stamps every letter with the chosen date and writer. The writer defaults to the signed-in user
 * and the date to today. The search list view models that supply the ids are created on first read
 * against the window, and MaxNumberOfRecipients sizes the copy list.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Letters to customers and suppliers of the address book: the addressees chosen, the letter's
    /// date, writer, title, reference and subject, and the mail's subject and copy recipients.
    /// </summary>
    public class LettersReportViewModel : BaseReportViewModel<LetterModel, Letter>
    {
        #region PRIVATE FIELDS
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ObservableCollection<string> _ccnRecipientsList;
        private ObservableCollection<LetterModel> _letterModels;
        private int? _customerId;
        private int? _supplierId;
        private int? _maxNumberOfRecipients;
        private string _subjectMail;
        private bool _includeMySelfAsRecipients;
        private DateTime _date = DateTime.Today;
        /// <summary>
        /// The writer starts as the user signed in when the view model is built, or null with no
        /// session.
        /// </summary>
        private int? _userId = SessionHandler.GetUser()?.Id;
        private string _title;
        private string _reference;
        private string _subject;
        private DelegateCommand _addCustomerCommand;
        private DelegateCommand _addSupplierCommand;
        #endregion

        #region PUBLIC PROPERTIES
        public CustomersSearchListViewModel CustomersSearchListViewModel { get => _customersSearchListViewModel ??= new CustomersSearchListViewModel(Window); set => _customersSearchListViewModel = value; }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel { get => _suppliersSearchListViewModel ??= new SuppliersSearchListViewModel(Window); set => _suppliersSearchListViewModel = value; }

        /// <summary>
        /// The copy recipients of the mail; the view replaces an entry in place as it is edited.
        /// </summary>
        public ObservableCollection<string> CcnRecipientsList => _ccnRecipientsList ??= new ObservableCollection<string>();

        /// <summary>
        /// One letter per addressee chosen.
        /// </summary>
        public ObservableCollection<LetterModel> LetterModels => _letterModels ??= new ObservableCollection<LetterModel>();

        /// <summary>
        /// Setting the id makes the add command re-check, and its can-execute only asks whether an
        /// id is present.
        /// </summary>
        public int? CustomerId { get => _customerId; set { _customerId = value; NotifyPropertyChanged("CustomerId"); AddCustomerCommand.RaiseCanExecuteChanged(); } }

        public int? SupplierId { get => _supplierId; set { _supplierId = value; NotifyPropertyChanged("SupplierId"); AddSupplierCommand.RaiseCanExecuteChanged(); } }

        /// <summary>
        /// How many copy recipients the mail takes: the copy list grows with empty entries or drops
        /// its last ones to that number.
        /// </summary>
        public int? MaxNumberOfRecipients
        {
            get => _maxNumberOfRecipients;
            set
            {
                _maxNumberOfRecipients = value;
                // A null or negative value counts as zero and empties the list, while the property
                // keeps the raw value. Example: with three entries, setting 5 appends two empty
                // strings; setting 1 afterwards removes the last four and keeps the first.
                int count = Math.Max(value ?? 0, 0);
                while (CcnRecipientsList.Count < count)
                    CcnRecipientsList.Add(string.Empty);
                while (CcnRecipientsList.Count > count)
                    CcnRecipientsList.RemoveAt(CcnRecipientsList.Count - 1);
                NotifyPropertyChanged("MaxNumberOfRecipients");
            }
        }

        public string SubjectMail { get => _subjectMail; set { _subjectMail = value; NotifyPropertyChanged("SubjectMail"); } }

        public bool IncludeMySelfAsRecipients { get => _includeMySelfAsRecipients; set { _includeMySelfAsRecipients = value; NotifyPropertyChanged("IncludeMySelfAsRecipients"); } }

        public DateTime Date { get => _date; set { _date = value; NotifyPropertyChanged("Date"); } }

        public int? UserId { get => _userId; set { _userId = value; NotifyPropertyChanged("UserId"); } }

        public string Title { get => _title; set { _title = value; NotifyPropertyChanged("Title"); } }

        public string Reference { get => _reference; set { _reference = value; NotifyPropertyChanged("Reference"); } }

        public string Subject { get => _subject; set { _subject = value; NotifyPropertyChanged("Subject"); } }

        /// <summary>
        /// CustomerId.Value is read only when the command runs, which the HasValue guard allows
        /// only while an id is set.
        /// </summary>
        public DelegateCommand AddCustomerCommand => _addCustomerCommand ??= new DelegateCommand(param => AddAddressee(CustomerId.Value, isCustomer: true), param => CustomerId.HasValue);

        public DelegateCommand AddSupplierCommand => _addSupplierCommand ??= new DelegateCommand(param => AddAddressee(SupplierId.Value, isCustomer: false), param => SupplierId.HasValue);
        #endregion

        /// <summary>
        /// A customer or supplier already among the addressees is not added twice.
        /// </summary>
        private void AddAddressee(int id, bool isCustomer)
        {
            // Both the id and the addressee's type are compared, since a customer and a supplier
            // can share a numeric id. A letter to customer 7 does not block supplier 7.
            if (LetterModels.Any(x => x.Entity.AddresseeId == id && (isCustomer ? x.Entity.Addresse is Customer : x.Entity.Addresse is Supplier)))
                return;

            using (var edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The city and province are loaded with the party before the context is disposed.
                // An id with no matching row adds nothing.
                BaseEntity addressee = isCustomer
                    ? edc.Customers.Include("City.Province").FirstOrDefault(x => x.Id == id)
                    : edc.Suppliers.Include("City.Province").FirstOrDefault(x => x.Id == id);
                if (addressee != null)
                    LetterModels.Add(new LetterModel(new Letter { Addresse = addressee, AddresseeId = id }));
            }
        }

        /// <summary>
        /// Dates the letters and signs them with the writer chosen.
        /// </summary>
        public override void CreateReport()
        {
            // Only the letters' entities change, and nothing is saved here. Changing Date or
            // UserId afterwards has no effect on the letters until this runs again.
            foreach (var letterModel in LetterModels)
            {
                letterModel.Entity.Date = Date;
                letterModel.Entity.UserId = UserId;
            }
        }

        /// <summary>
        /// The title, reference, subject and mail fields play no part in this check.
        /// </summary>
        public override bool CanCreateReport() => LetterModels.Any();
    }
}
