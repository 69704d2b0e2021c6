namespace ERP.Core.UserControls.DynaReports.SemiFinishedProductionOrderRowsStocksReport {
    
    
    /// <summary>
    /// SemiFinishedProductionOrderRowsStocksReport
    /// </summary>
    public partial class SemiFinishedProductionOrderRowsStocksReport : System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        /// <summary>
        /// MultipleProductCategory Name Field
        /// </summary>

        
        internal System.Windows.Controls.CheckBox MultipleProductCategory;
        

        /// <summary>
        /// Customers Name Field
        /// </summary>
        
        
        internal ERP.Core.UserControls.Styles.Components.DynaSearch Customers;
        

        /// <summary>
        /// SalesAgent Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox SalesAgent;
        

        /// <summary>
        /// CommercialsComboBox Name Field
        /// </summary>
        
        
        internal System.Windows.Controls.ComboBox CommercialsComboBox;
        

        /// <summary>
        /// ProductionOrderRows Name Field
        /// </summary>
        
        
        internal ERP.Core.UserControls.Styles.Components.DynaSearch ProductionOrderRows;
        

        /// <summary>
        /// DepositType Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox DepositType;
        

        /// <summary>
        /// Deposit Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox Deposit;
        

        /// <summary>
        /// ConsumptionMargin Name Field
        /// </summary>

        
        internal System.Windows.Controls.TextBox ConsumptionMargin;
        

        /// <summary>
        /// Management Name Field
        /// </summary>

        
        internal System.Windows.Controls.RadioButton Management;
        

        /// <summary>
        /// Fiscal Name Field
        /// </summary>
        
        internal System.Windows.Controls.RadioButton Fiscal;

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
            System.Uri resourceLocater = new System.Uri("/ERP.Core;component/usercontrols/dynareports/semifinishedproductionorderrowsstocksrepo" +
                    "rt/semifinishedproductionorderrowsstocksreport.xaml", System.UriKind.Relative);
            
#line 1 "..\..\..\..\UserControls\DynaReports\SemiFinishedProductionOrderRowsStocksReport\SemiFinishedProductionOrderRowsStocksReport.xaml"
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
            this.MultipleProductCategory = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 2:
            this.Customers = ((ERP.Core.UserControls.Styles.Components.DynaSearch)(target));
            return;
            case 3:
            this.SalesAgent = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 4:
            this.CommercialsComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 5:
            this.ProductionOrderRows = ((ERP.Core.UserControls.Styles.Components.DynaSearch)(target));
            return;
            case 6:
            this.DepositType = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 7:
            this.Deposit = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 8:
            this.ConsumptionMargin = ((System.Windows.Controls.TextBox)(target));
            return;
            case 9:
            this.Management = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 10:
            this.Fiscal = ((System.Windows.Controls.RadioButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
