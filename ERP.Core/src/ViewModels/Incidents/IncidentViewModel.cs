using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.Incidents
{
    /// <summary>
    /// The incident screen: a new incident (id 0) numbered and dated as the model initializes it and
    /// owned by the signed-in user, or a stored one with its transaction rows and hidden costs;
    /// saving validates it first and numbers a new one from its counter.
    /// </summary>
    public class IncidentViewModel : BaseCustomViewModel<IncidentModel, Incident>
    {
        private IncidentModel _model;
        private Dictionary<int, string> _incidentReasonsComboItems;
        private DelegateCommand _saveCommand;

        public IncidentModel Model
        {
            get => _model;
            set
            {
                _model = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The reasons not deleted, keyed by id with the text "Code - Description".
        /// </summary>
        public Dictionary<int, string> IncidentReasonsComboItems => _incidentReasonsComboItems ??= DbContext.IncidentReasons
            .Where(x => !x.IsDeleted)
            .Select(x => new { x.Id, Text = x.Code + " - " + x.Description })
            .ToDictionary(x => x.Id, x => x.Text);

        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(_ => Save(), _ => Model.Entity.IsNew ? CanAddPermission : CanEditPermission);

        public IncidentViewModel(int incidentId)
        {
            if (incidentId == 0)
            {
                Model = new IncidentModel(new Incident());
                Model.Initialize(DbContext);
                Model.Entity.UserId = SessionHandler.CurrentSession?.UserId;
            }
            else
            {
                Model = new IncidentModel(incidentId, DbContext, new List<string> { nameof(Incident.IncidentProductTransactionRows), nameof(Incident.IncidentHiddenCosts) });
            }
        }

        /// <summary>
        /// Shows the validation errors and keeps the screen when the incident is not valid.
        /// </summary>
        public bool Save()
        {
            if (!Model.Validate())
            {
                Model.NotifyErrors();
                return false;
            }

            bool saved = Model.Save(DbContext) != null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey(saved ? "Default.Messages.Save.Label" : "Default.Messages.SaveError.Snackbar", ""));
            });
            return saved;
        }
    }
}
