/*
 * A test control whose EF button builds a data context from the ERPEntitiesAX connection string
 * and runs a count over one repository to exercise the connection. It reports success, or the
 * exception message, in a message box.
 */
using ERP.Entities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for usctest.xaml
    /// </summary>
    public partial class uscTest : UserControl
    {
        public uscTest()
        {
            InitializeComponent();
        }

        private void EF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If that connection string name is absent, the indexer returns null and reading
                // ConnectionString throws; the catch then reports it as a failed connection.
                var con = DAL.DCUtil.CrearOC(System.Configuration.ConfigurationManager.ConnectionStrings["ERPEntitiesAX"].ConnectionString, isBig: false, isPlain: false);
                con.ModelForAX = true;
                var UOWGS = new ERP.DAL.Repositories.UnitOfWorkEF(con);
                var pedidosTest = UOWGS.gstareaservicioRepo.Count(null);
                MessageBox.Show("Completado", string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Only the outer message is shown, so details held in inner exceptions are not
                // displayed.
                MessageBox.Show("Conexion falla: " + ex.Message);
            }
        }
    }
}
