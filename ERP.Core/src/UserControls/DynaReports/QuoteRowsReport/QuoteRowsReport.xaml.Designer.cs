namespace ERP.Core.UserControls.DynaReports.QuoteRowsReport {
    
    
    /// <summary>
    /// QuoteRowsReport
    /// </summary>
    public partial class QuoteRowsReport : System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        /// <summary>
        /// DateFrom Name Field
        /// </summary>

        
        internal System.Windows.Controls.DatePicker DateFrom;
        

        /// <summary>
        /// DateTo Name Field
        /// </summary>

        
        internal System.Windows.Controls.DatePicker DateTo;
        

        /// <summary>
        /// Customers Name Field
        /// </summary>

        
        internal ERP.Core.UserControls.Styles.Components.BaseSearchList Customers;
        

        /// <summary>
        /// SalesAgentId Name Field
        /// </summary>
        
        
        internal System.Windows.Controls.ComboBox SalesAgentId;
        

        /// <summary>
        /// ClosingCodes Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox ClosingCodes;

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
            System.Uri resourceLocater = new System.Uri("/ERP.Core;component/usercontrols/dynareports/quoterowsreport/quoterowsreport.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\UserControls\DynaReports\QuoteRowsReport\QuoteRowsReport.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return global::System.Delegate.CreateDelegate(delegateType, this, handler);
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
            case 3:
            this.Customers = ((ERP.Core.UserControls.Styles.Components.BaseSearchList)(target));
            return;
            case 4:
            this.SalesAgentId = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 5:
            this.ClosingCodes = ((System.Windows.Controls.ComboBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
