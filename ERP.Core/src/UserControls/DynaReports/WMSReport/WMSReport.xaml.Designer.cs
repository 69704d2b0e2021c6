namespace ERP.Core.UserControls.DynaReports.WMSReport {
    
    
    /// <summary>
    /// WMSReport
    /// </summary>
    public partial class WMSReport : System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        /// <summary>
        /// DateMovement Name Field
        /// </summary>
        
        internal System.Windows.Controls.DatePicker DateMovement;

        /// <summary>
        /// Orders Name Field
        /// </summary>
        
        internal ERP.Core.UserControls.Styles.Components.DynaSearch Orders;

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
            System.Uri resourceLocater = new System.Uri("/ERP.Core;component/usercontrols/dynareports/wmsreport/wmsreport.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\UserControls\DynaReports\WMSReport\WMSReport.xaml"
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
            this.DateMovement = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 2:
            this.Orders = ((ERP.Core.UserControls.Styles.Components.DynaSearch)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
