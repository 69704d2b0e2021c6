/*
 * Main shell window: it gives the view model the snackbar's message queue, exposes that snackbar
 * through a static field, builds its title from the selected connection and shows errors in a
 * dialog host.
 */
using ERP.Core.ViewModels;
using ERP.Domain;
using ERP.Domain.Windows;
using MaterialDesignThemes.Wpf;
using System;
using System.Linq;

namespace ERP.Core
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        /// <summary>
        /// Each constructed MainWindow overwrites this, so it holds the snackbar of the most
        /// recently created one.
        /// </summary>
        public static Snackbar Snackbar;

        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel(MainSnackbar.MessageQueue);
            Snackbar = MainSnackbar;
            this.Title = GetTitleString();
        }

        public string GetTitleString()
        {
            using (var db = new Database.Authentication.AuthenticationDatabaseContainer())
            {
                var connStringKey = DatabaseContextManager.ConnectionStringsManager.SelectedDatabaseKey;
                var connString = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

                // Matches the non-deleted registry entry whose rebuilt connection string equals
                // the selected one; the comparison runs in memory after ToList.
                var dbElement = db.Databases.Where(database => !database.isDeleted).ToList()
                    .FirstOrDefault(database => DatabaseContextManager.BuildConnectionString(database) == connString);

                var comapnyString = string.Empty;
                if (dbElement != null && dbElement.CompanyDatabases.Any())
                {
                    // Skipped when the matched database has no company link.
                    comapnyString = dbElement.CompanyDatabases.First().Company.Name + ": ";
                }

                // The title is "Company: key" when a company is linked, otherwise just the key.
                comapnyString += connStringKey;
                return string.Format("{0}", comapnyString);
            }

        }

        public override void DisplayError(Exception ex)
        {
            // Shows the direct inner exception's message when there is one, else ex's own,
            // followed by HelpLink; the returned task is discarded.
            _ = MaterialDesignThemes.Wpf.DialogHost.Show(new UserControls.Dialogs.AlertDialog()
            {
                DataContext = new ViewModels.Dialogs.AlertDialogViewModel()
                {
                    Title = "Errore",
                    Message = $"{(ex.InnerException ?? ex).Message}\n\n{ex.HelpLink}"
                }
            }, "MainWindow_DialogHost");
        }
    }
}
