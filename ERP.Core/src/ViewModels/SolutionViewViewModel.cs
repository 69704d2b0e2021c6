/*
 * Backs the view screen for a single solution model and is tied to the editable list that opened
 * it. One constructor also keeps a caller-supplied problem model.
 */
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class SolutionViewViewModel : BaseViewViewModel<SolutionModel, Solution>
    {
        public ProblemModel ProblemModel { get; set; }
        #region Constructors
        public SolutionViewViewModel(IEditableListViewModel<SolutionModel, Solution> editableListViewModel, SolutionModel model) : base(editableListViewModel, model)
        {
            // After the base call, the source list and model are assigned again here.
            SourceEditableListViewModel = editableListViewModel;
            Model = model;
        }

        /// <summary>
        /// Only this constructor sets ProblemModel; with the other one it stays null.
        /// </summary>
        public SolutionViewViewModel(IEditableListViewModel<SolutionModel, Solution> editableListViewModel, SolutionModel model, ProblemModel problemModel) : base(editableListViewModel, model)
        {
            ProblemModel = problemModel;
            Model = model;
        }
        #endregion
    }
}
