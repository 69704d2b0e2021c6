/*
 * Delete view model for PDF templates that keeps the BaseDeleteViewModel behaviour but reports
 * that no template may be deleted.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using System.Windows;
using ERP.Database;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;

namespace ERP.Core.ViewModels
{
    public class PdfTemplateDeleteViewModel : BaseDeleteViewModel<PdfTemplateModel, PdfTemplate>
    {
        #region Constructors
        public PdfTemplateDeleteViewModel(IEditableListViewModel<PdfTemplateModel, PdfTemplate> editableListViewModel, PdfTemplateModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        #region Delete
        /// <summary>
        /// Caso para deshabilitar el botón de eliminación
        /// </summary>
        public override bool CanDelete()
        {
            // Returns false for every model, so deletion stays unavailable whatever template is
            // passed in.
            return false;
        }
        #endregion
    }
}
