namespace ERP.Core.UserControls.QualityCatalogs
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    using ERP.Core.ViewModels;
    using ERP.Database;

    using Models;

    /// <summary>
    /// <para in="es">
    /// Lógica de interacción para QualityCatalogExporter.xaml
    /// </para>
    /// <para in="en">
    /// Logic for interaction with QualityCatalogExporter.xaml
    /// </para>
    /// </summary>
    public partial class QualityCatalogExporter : UserControl, DynaUserControl
    {
        /// <summary>
        /// <para in="es">
        /// Inicializa una nueva instancia de la clase <see cref="QualityCatalogExporter"/> .
        /// </para>
        /// <para in="en">
        /// It initializes a new instance of the <see cref="QualityCatalogExporter"/>  class.
        /// </para>
        /// </summary>
        public QualityCatalogExporter()
        {
            // The parameterless constructor sets no DataContext; the designer or XAML loader gets
            // a control whose bindings stay empty until one is supplied.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor de formulario
        /// </summary>
        public QualityCatalogExporter(List<QualityCatalogModel> models, ErpDatabaseContainer dbContext)
        {
            // The view model is assigned before InitializeComponent, so bindings parsed from the
            // XAML resolve against it on their first evaluation instead of being re-evaluated
            // after a later DataContext change.
            this.DataContext = new QualityCatalogExporterViewModel(models, dbContext);
            this.InitializeComponent();
        }
    }
}
