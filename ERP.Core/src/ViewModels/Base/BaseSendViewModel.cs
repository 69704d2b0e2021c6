using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public abstract class BaseSendViewModel<EntityModel, Entity>
        : Base.BaseViewModel, ISendViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        #region Attributes

        private DelegateCommand _sendCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _openPdfCommand;
        private bool _canSendErrorVisibility;
        private DispatcherTimer _sendTimer;

        #endregion Attributes

        #region Properties

        public DelegateCommand SendCommand
        {
            get
            {
                // The command is created once on first access; CanSend decides whether the send
                // button is enabled.
                _sendCommand ??= new DelegateCommand(param => SendCommandAction(), param => CanSend());

                return _sendCommand;
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                _cancelCommand ??= new DelegateCommand(param => CancelCommandAction(),
                param => CanCancel());

                return _cancelCommand;
            }
        }

        public DelegateCommand OpenPdfCommand
        {
            get
            {
                _openPdfCommand ??= new DelegateCommand(param => OpenPdfCommandAction(),
                param => CanOpenPdf());

                return _openPdfCommand;
            }
        }

        public EntityModel Model { get; set; }

        public virtual bool CanSendErrorVisibility
        {
            get { return _canSendErrorVisibility; }

            set
            {
                _canSendErrorVisibility = value;

                NotifyPropertyChanged(nameof(CanSendErrorVisibility));
            }
        }

        #endregion Properties

        #region Constructors

        public BaseSendViewModel(EntityModel model) : base(shouldObserveErrors: true)
        {
            ApplicationFunctionalityString = "Send";
            Model = model;

            // Every two seconds the timer makes the send button ask CanSend again. This picks up
            // changes to the email setting without a user action. The timer is started here and
            // stopped when this view model is disposed.
            _sendTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
            _sendTimer.Tick += (s, ev) => { SendCommand.RaiseCanExecuteChanged(); };
            _sendTimer.Start();
        }

        #endregion Constructors

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _sendTimer?.Stop();
            }
            base.Dispose(disposing);
        }

        public abstract void Send();

        public abstract void Cancel();

        public abstract void OpenPdf();

        /// <summary>
        /// The "MailSettings.CanSendEmails" setting controls sending. A missing setting allows
        /// sending and hides the error. A value that is not "true" or "false" makes bool.Parse
        /// throw.
        /// </summary>
        public virtual bool CanSend()
        {
            var emailSendConfiguration = AppSettings.GetValue("MailSettings.CanSendEmails");

            if (emailSendConfiguration != null)
            {
                // The error message is shown exactly when sending is disabled.
                CanSendErrorVisibility = !bool.Parse(emailSendConfiguration);
                return bool.Parse(emailSendConfiguration);
            }

            CanSendErrorVisibility = false;
            return true;
        }

        #region Public Methods

        /// <summary>
        /// Send runs only if BeforeSend returns true, and AfterSend runs only after Send has run.
        /// </summary>
        public void SendCommandAction()
        {
            if (!BeforeSend())
            {
                return;
            }

            Send();

            AfterSend();
        }

        /// <summary>
        /// Method that gets executed before sendind the record.
        /// </summary>
        /// <returns>True if send is allowed. False if not.</returns>
        public virtual bool BeforeSend()
        {
            return true;
        }

        /// <summary>
        /// Method that gets executed after sendind the record.
        /// </summary>
        public virtual void AfterSend()
        {
        }

        /// <summary>
        /// Cancel runs only if BeforeCancel returns true, and AfterCancel runs only after Cancel
        /// has run.
        /// </summary>
        public void CancelCommandAction()
        {
            if (!BeforeCancel())
            {
                return;
            }

            Cancel();

            AfterCancel();
        }

        public bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Method that gets executed before canceling the record send.
        /// </summary>
        /// <returns>True if cancel is allowed. False if not.</returns>
        public virtual bool BeforeCancel()
        {
            return true;
        }

        /// <summary>
        /// Method that gets executed after canceling the record send.
        /// </summary>
        public virtual void AfterCancel()
        {
        }

        public bool CanOpenPdf()
        {
            return true;
        }

        public void OpenPdfCommandAction()
        {
            // CanOpenPdf is checked again here because this method can be called directly, not
            // only through the command.
            if (CanOpenPdf())
            {
                OpenPdf();
            }
        }

        #endregion Public Methods
    }
}
