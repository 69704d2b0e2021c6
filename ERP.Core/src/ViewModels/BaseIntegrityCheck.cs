/*
 * Holds one integrity check's settings and its observable results: the type, the error code, the
 * description, an optional product, group, category, production-order-row or start-date scope, and
 * error counters that notify bound views when set. RunCheckAndLog awaits RunCheck and asks GetLog
 * for text only when HasErrors is exactly true. Otherwise it returns an empty string. Subclasses
 * override RunCheck to set the results and GetLog to describe them. The base RunCheck does
 * nothing, and the base GetLog returns a placeholder.
 */
using System.Threading.Tasks;
using System;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BaseIntegrityCheck : BaseViewModel
    {
        public IntegrityCheckTypes Type { get; set; }
        public IntegrityCheckCodes Error { get; set; }
        public string Description { get; set; }

        public int? ProductGroupId { get; set; }

        public int? ProductId { get; set; }

        public int? ProductCategoryId { get; set; }

        public int? ProductionOrderRowId { get; set; }
        public DateTime? StartDate { get; set; }

        private bool? _hasErrors;
        /// <summary>
        /// Nullable, with change notification so bound views refresh. RunCheckAndLog treats only
        /// true as failure, so null and false both skip the log.
        /// </summary>
        public bool? HasErrors
        {
            get => _hasErrors;
            set
            {
                _hasErrors = value;
                NotifyPropertyChanged("HasErrors");
            }
        }

        private int? _errorsNumber;

        public int? ErrorsNumber
        {
            get => _errorsNumber;
            set
            {
                _errorsNumber = value;
                NotifyPropertyChanged("ErrorsNumber");
            }
        }

        private int? _lastRunErrorsNumber;

        public int? LastRunErrorsNumber
        {
            get => _lastRunErrorsNumber;
            set
            {
                _lastRunErrorsNumber = value;
                NotifyPropertyChanged("LastRunErrorsNumber");
            }
        }

        public Action<string> CallBack;

        /// <summary>
        /// Only the scope arguments are stored. Any of them may be null, and each property keeps
        /// exactly what was passed.
        /// </summary>
        public BaseIntegrityCheck(IntegrityCheckTypes type, IntegrityCheckCodes error, string description, ERP.Database.ErpDatabaseContainer dbContext, int? productGroupId, int? productId, int? productCategoryId, int? productionOrderRowId, DateTime? startDate) : base(false)
        {
            Type = type;
            Error = error;
            Description = description;
            ProductGroupId = productGroupId;
            ProductId = productId;
            ProductCategoryId = productCategoryId;
            ProductionOrderRowId = productionOrderRowId;
            StartDate = startDate;
        }

        public async Task<string> RunCheckAndLog()
        {
            string log = string.Empty;
            await RunCheck();
            // The explicit comparison is needed because HasErrors is bool?. If a subclass never
            // sets it, it stays null and the method returns an empty string.
            if (HasErrors == true)
                log = await GetLog();
            return log;
        }

        /// <summary>
        /// Does nothing here, so HasErrors is left unchanged. RunCheckAndLog then logs only if a
        /// value from earlier is still true.
        /// </summary>
        public virtual async Task RunCheck()
        {

        }

        public virtual async Task<string> GetLog()
        {
            return "GETLOG NOT OVERRIDED";
        }
    }
}
