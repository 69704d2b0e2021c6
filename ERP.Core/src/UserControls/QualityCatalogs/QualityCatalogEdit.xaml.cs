namespace ERP.Core.UserControls.QualityCatalogs
{
    using ERP.Core.ViewModels;
    using ERP.Database;
    using System.Windows.Controls;

    /// <summary>
    /// <para in="es">
    /// Lógica de interacción para QualityCatalogEdit.xaml
    /// </para>
    /// <para in="en">
    /// Logic for interaction with QualityCatalogEdit.xaml
    /// </para>
    /// </summary>
    public partial class QualityCatalogEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// <para in="es">
        /// Inicializa una nueva instancia de la clase <see cref="QualityCatalogEdit"/> .
        /// </para>
        /// <para in="en">
        /// It initializes a new instance of the <see cref="QualityCatalogEdit"/>  class.
        /// </para>
        /// </summary>
        public QualityCatalogEdit()
        {
            // No DataContext is set; bindings stay unresolved until a caller assigns one.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor de formulario
        /// </summary>
        /// <param name="editableListViewModel">ViewModel que llama al formulario</param>
        /// <param name="qualityCatalogId">Id del registro a editar</param>
        public QualityCatalogEdit(
            QualityCatalogsEditableListViewModel editableListViewModel,
            int qualityCatalogId,
            QualityType qualityType)
        {
            // Only the id of the record is passed, so the edit view model receives no instance
            // from the list and works from the id; DataContext is set before InitializeComponent
            // so bindings start against it.
            DataContext = new QualityCatalogEditViewModel(
                editableListViewModel,
                qualityCatalogId,
                qualityType);
            InitializeComponent();
        }
    }
}
