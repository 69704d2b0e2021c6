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

        public PrototypeHistoryViewModel(int id) : base(true)
        {
            PrototypeId = id;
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
