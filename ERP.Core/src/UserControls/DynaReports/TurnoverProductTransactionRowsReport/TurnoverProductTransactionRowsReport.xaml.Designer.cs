namespace ERP.Core.UserControls.DynaReports.TurnoverProductTransactionRowsReport {
    
    
    /// <summary>
    /// TurnoverProductTransactionRowsReport
    /// </summary>
    public partial class TurnoverProductTransactionRowsReport : System.Windows.Markup.IComponentConnector {
        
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
        /// InvoiceDateFrom Name Field
        /// </summary>
        
        
        internal System.Windows.Controls.DatePicker InvoiceDateFrom;
        

        /// <summary>
        /// InvoiceDateTo Name Field
        /// </summary>

        
        internal System.Windows.Controls.DatePicker InvoiceDateTo;
        

        /// <summary>
        /// InvoicePaymentDateFrom Name Field
        /// </summary>

        
        internal System.Windows.Controls.DatePicker InvoicePaymentDateFrom;
        

        /// <summary>
        /// InvoicePaymentDateTo Name Field
        /// </summary>

        
        internal System.Windows.Controls.DatePicker InvoicePaymentDateTo;
        

        /// <summary>
        /// Customers Name Field
        /// </summary>
        
        
        internal ERP.Core.UserControls.Styles.Components.DynaSearch Customers;
        

        /// <summary>
        /// SalesAgentId Name Field
        /// </summary>
        
        
        internal System.Windows.Controls.ComboBox SalesAgentId;
        

        /// <summary>
        /// VatId Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox VatId;
        

        /// <summary>
        /// CertificationId Name Field
        /// </summary>
        
        
        internal System.Windows.Controls.ComboBox CertificationId;
        

        /// <summary>
        /// CitiesSearchList Name Field
        /// </summary>
        
        
        internal ERP.Core.UserControls.Styles.Components.DynaSearch CitiesSearchList;
        

        /// <summary>
        /// TransportAreaId Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox TransportAreaId;
        

        /// <summary>
        /// InvoiceFilter Name Field
        /// </summary>
        
        
        internal System.Windows.Controls.ComboBox InvoiceFilter;
        

        /// <summary>
        /// Series Name Field
        /// </summary>
        
        
        internal System.Windows.Controls.ComboBox Series;
        

        /// <summary>
        /// CustomerIssueDateState Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox CustomerIssueDateState;

        /// <summary>
        /// Carriers Name Field
        /// </summary>
        
        internal ERP.Core.UserControls.Styles.Components.DynaSearch Carriers;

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
            System.Uri resourceLocater = new System.Uri("/ERP.Core;component/usercontrols/dynareports/turnoverproducttransactionrowsreport/tu" +
                    "rnoverproducttransactionrowsreport.xaml", System.UriKind.Relative);
            
#line 1 "..\..\..\..\UserControls\DynaReports\TurnoverProductTransactionRowsReport\TurnoverProductTransactionRowsReport.xaml"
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
            this.InvoiceDateFrom = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 4:
            this.InvoiceDateTo = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 5:
            this.InvoicePaymentDateFrom = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 6:
            this.InvoicePaymentDateTo = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 7:
            this.Customers = ((ERP.Core.UserControls.Styles.Components.DynaSearch)(target));
            return;
            case 8:
            this.SalesAgentId = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 9:
            this.VatId = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 10:
            this.CertificationId = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 11:
            this.CitiesSearchList = ((ERP.Core.UserControls.Styles.Components.DynaSearch)(target));
            return;
            case 12:
            this.TransportAreaId = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 13:
            this.InvoiceFilter = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 14:
            this.Series = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 15:
            this.CustomerIssueDateState = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 16:
            this.Carriers = ((ERP.Core.UserControls.Styles.Components.DynaSearch)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
