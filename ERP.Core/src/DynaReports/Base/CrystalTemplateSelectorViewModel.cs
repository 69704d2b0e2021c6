/*
 * Backs the template selector dialog: it holds the template list, the owning window and the
 * dialog, and exposes two commands that hide the dialog through MahApps' DialogManager. Picking a
 * template stores it in SelectedCrystalTemplate before hiding. Cancelling only hides and leaves
 * SelectedCrystalTemplate as it was.
 */
using System.Collections.Generic;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.Interfaces;
using ERP.Domain.Components.Exporter;

namespace ERP.Core.DynaReports.Base
{
    public class CrystalTemplateSelectorViewModel
    {
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        public List<CrystalTemplate> CrystalTemplates { get; set; }
        public CrystalTemplate SelectedCrystalTemplate { get; set; }

        public CrystalTemplateSelectorViewModel(List<CrystalTemplate> crystalTemplates, MetroWindow window, CustomDialog customDialog)
        {
            CrystalTemplates = crystalTemplates;
            Window = window;
            CustomDialog = customDialog;
        }

        private DelegateCommand _closeDialogAndSetTemplateCommand;

        public DelegateCommand CloseDialogAndSetTemplateCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                if (_closeDialogAndSetTemplateCommand == null)
                {
                    // The command parameter is cast to CrystalTemplate, so a binding that passes
                    // any other non-null type throws InvalidCastException when executed.
                    _closeDialogAndSetTemplateCommand = new DelegateCommand(param =>
                        this.CloseDialogAndSetTemplate((CrystalTemplate)param));
                }

                return _closeDialogAndSetTemplateCommand;
            }
        }

        private DelegateCommand _closeCrystalTemplateSelectorCommand;

        public DelegateCommand CloseCrystalTemplateSelectorCommand
        {
            get
            {
                if (_closeCrystalTemplateSelectorCommand == null)
                {
                    _closeCrystalTemplateSelectorCommand = new DelegateCommand(param =>
                        this.CloseCrystalTemplateSelector());
                }

                return _closeCrystalTemplateSelectorCommand;
            }
        }

        private void CloseDialogAndSetTemplate(CrystalTemplate crystalTemplate)
        {
            // The choice is stored before the hide starts, so it is already set when the dialog
            // begins closing.
            SelectedCrystalTemplate = crystalTemplate;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        public void CloseCrystalTemplateSelector()
        {
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }
    }
}
