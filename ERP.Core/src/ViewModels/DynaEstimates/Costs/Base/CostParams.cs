using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels.DynaEstimates.Costs.Base
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Classe base astratta usata dall'interfaccia generica IEstimatesParams per i parametri dei costi dei componenti
    /// </summary>
    public abstract class CostParams : ERP.Domain.Interfaces.INotifyPropertyChangedExtension, INotifyPropertyChanged
    {
        /// <summary>
        /// No subscribers leaves the event null, hence the check before raising it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this with no
        /// argument.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is read twice; an unsubscribe between the check and the call from
            // another thread could leave it null.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
