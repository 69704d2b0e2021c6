/*
 * Backs a MahApps custom dialog that offers PDF template names. The caller passes the names, the
 * dialog and its host window, and the view binds SelectedTemplate. Both commands close the dialog
 * through DialogManager, so the caller reads SelectedTemplate after it closes.
 */
using System.Collections.Generic;
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// The templates offered and the one chosen; Cancel leaves no choice.
    /// </summary>
    public class PdfTemplateSelectorViewModel : ViewModels.Base.BaseViewModel
    {
        public PdfTemplateSelectorViewModel(List<string> pdfTemplates, CustomDialog customDialog, MetroWindow window) : base(true)
        {
            PdfTemplates = pdfTemplates;
            CustomDialog = customDialog;
            Window = window;
        }

        public List<string> PdfTemplates { get; }

        public CustomDialog CustomDialog { get; }

        public MetroWindow Window { get; }

        private string _selectedTemplate;

        public string SelectedTemplate
        {
            get => _selectedTemplate;
            set
            {
                _selectedTemplate = value;
                NotifyPropertyChanged(nameof(SelectedTemplate));
            }
        }

        private DelegateCommand _confirmCommand;

        /// <summary>
        /// Enabled only when the selection is not blank, so confirming always leaves a template
        /// chosen.
        /// </summary>
        public DelegateCommand ConfirmCommand => _confirmCommand ??= new DelegateCommand(
            param => DialogManager.HideMetroDialogAsync(Window, CustomDialog),
            param => !string.IsNullOrWhiteSpace(SelectedTemplate));

        private DelegateCommand _cancelCommand;

        public DelegateCommand CancelCommand => _cancelCommand ??= new DelegateCommand(param =>
        {
            // Clearing the selection before hiding tells the caller that no template was chosen.
            SelectedTemplate = null;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        });
    }
}
