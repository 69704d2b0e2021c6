using System.Windows.Controls;
using ERP.Core.ViewModels.Boms;
using ERP.Database;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomNotesSummary.xaml
    /// </summary>
    public partial class BomNotesSummary : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomNotesSummary()
        {
            // Without arguments, the notes summary binds to the inherited DataContext.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <param name="dbContext">The database context</param>
        public BomNotesSummary(Bom entity, ErpDatabaseContainer dbContext)
        {
            // The notes view model works on the caller's entity and database context rather than
            // opening its own.
            this.DataContext = new BomNotesSummaryViewModel(entity, dbContext);

            this.InitializeComponent();
        }
    }
}
