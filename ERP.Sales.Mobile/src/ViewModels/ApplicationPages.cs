/*
 * Enumerations naming the application's pages, the main menu options, the diagnostics submenu
 * options and a set of images, so that code refers to them by value; ApplicationPages values are
 * what navigation calls receive.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile.ViewModels
{
    public enum ApplicationPages
    {
        About,
        Activation,
        ArticleSearcher,
        Config,
        Diagnostics,
        DiagnosticsLog,
        DocumentExplorer,
        DocumentsLog,
        DocumentViewer,
        ImageViewer,
        ItartEdit,
        Main,
        Portfolio,
        DocumentCrossing,
        CrossCreditNote,
        Route,
        RouteTracking,
        Sales,
        Splash,
        StatisticsWeb,
        SalesTarget,
        Synchronization,
        Receipt,
        WayToPayLine,
        ReceiptPaymentLine,
        ReceiptConceptLine,
        TempDocuments,
        ThirdParty,
        ThirdPartySearcher,
        Transfer
    }

    /// <summary>
    /// Fixed entries of the main menu, numbered from 0 in the order written.
    /// </summary>
    public enum MainMenuOptions
    {
        New,
        ExamineDocuments,
        StatisticsWeb,
        SalesTarget,
        Routes,        
        Synchronization,
        LoadsAndUnloads,
        Catalog,
        ThirdParties,
        Diagnostics
    }

    /// <summary>
    /// Entries of the diagnostics submenu, numbered 0 to 2.
    /// </summary>
    public enum DiagnosticsMenuOptions
    {
        DocumentsLog,
        DatabaseManagement,
        ErrorLog
    }

    /// <summary>
    /// The blank line does not affect numbering: Add through Refresh are 0 to 4, and ArrowUpDown
    /// continues at 5.
    /// </summary>
    public enum AppImages
    {
	    Add,
	    FindPage,
	    GraphBar,
	    Route,
	    Refresh,

	    ArrowUpDown,
	    TilesNine,
	    User,
	    HeartPulse,
	    History,
	    Database,
	    Fire,
	    Lines
    }
}
