namespace ERP.Core.UserControls.DynaReports.ReservationRowsReport {
    
    
    /// <summary>
    /// ReservationRowsReport
    /// </summary>
    public partial class ReservationRowsReport : System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        /// <summary>
        /// DateFrom Name Field
        /// </summary>

        
        internal System.Windows.Controls.DatePicker DateFrom;
        

        /// <summary>
        /// DateTo Name Field
        /// </summary>
        
        internal System.Windows.Controls.DatePicker DateTo;

        #pragma warning restore 1591

        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ERP.Core;component/usercontrols/dynareports/reservationrowsreport/reservationrowsreport.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\UserControls\DynaReports\ReservationRowsReport\ReservationRowsReport.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.DateFrom = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 2:
            this.DateTo = ((System.Windows.Controls.DatePicker)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
