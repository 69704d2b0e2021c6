namespace ERP.Core.UserControls.QualityCatalogs
{
    using ERP.Core.ViewModels;
    using ERP.Database;
    using Models;
    using System.Windows.Controls;

    /// <summary>
    /// <para in="es">
    /// Lógica de interacción para QualityCatalogAdd.xaml
    /// </para>
    /// <para in="en">
    /// Logic for interaction with QualityCatalogAdd.xaml
    /// </para>
    /// </summary>
    public partial class QualityCatalogAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// <para in="es">
        /// Inicializa una nueva instancia de la clase <see cref="QualityCatalogAdd"/> .
        /// </para>
        /// <para in="en">
        /// It initializes a new instance of the <see cref="QualityCatalogAdd"/>  class.
        /// </para>
        /// </summary>
        public QualityCatalogAdd()
        {
            // Without a DataContext here, bindings in the XAML have nothing to resolve until a
            // caller assigns one.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor de formulario
        /// </summary>
        /// <param name="editableListViewModel">ViewModel que llama al formulario</param>
        /// <param name="model">Registro a añadir</param>
        public QualityCatalogAdd(QualityCatalogsEditableListViewModel editableListViewModel, QualityCatalogModel model, QualityType qualityType)
        {
            // The caller's list view model, the record to add and its quality type all go to the
            // add view model; DataContext is set first so bindings start against it.
            this.DataContext = new QualityCatalogAddViewModel(editableListViewModel, model, qualityType);
            InitializeComponent();
        }
    }
}
