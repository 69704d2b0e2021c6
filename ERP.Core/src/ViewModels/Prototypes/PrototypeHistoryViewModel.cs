using ERP.Core.UserControls.Prototypes;
using ERP.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Prototypes
{
    /// <summary>
    /// History screen of a prototype (0 for a new one). DetailContent is the editor open inside
    /// the history; the list closes it through SetAutoAction before closing the window.
    /// </summary>
    public class PrototypeHistoryViewModel : BaseViewModel
    {
        private UserControl _detailContent;

        public int PrototypeId { get; }

        public UserControl DetailContent
        {
            get => _detailContent;
            set
            {
                _detailContent = value;
                NotifyPropertyChanged(nameof(DetailContent));
            }
        }

        /// <summary>
        /// A new prototype opens on the add form, which hands over to the editor once saved; an
        /// existing one opens on the editor.
        /// </summary>
        public PrototypeHistoryViewModel(int id) : base(true)
        {
            PrototypeId = id;

            if (id == 0)
            {
                PrototypeAddViewModel prototypeAddViewModel = null;
                prototypeAddViewModel = new PrototypeAddViewModel(async () => DetailContent = new PrototypeEdit(prototypeAddViewModel.PrototypeModel.Entity.Id, null), true);
                DetailContent = new PrototypeAdd(prototypeAddViewModel);
            }
            else
            {
                DetailContent = new PrototypeEdit(id, null);
            }
        }

        /// <summary>
        /// With closeDetail set, the editor open in the detail is let go (its view model disposed)
        /// and the detail is emptied, so the history window can close.
        /// </summary>
        public Task SetAutoAction(bool closeDetail)
        {
            if (closeDetail && DetailContent != null)
            {
                (DetailContent.DataContext as IDisposable)?.Dispose();
                DetailContent = null;
            }
            return Task.CompletedTask;
        }
    }
}
