namespace ERP.Core.UserControls.DynaReports.UnloadedPaperRollsReport {
    
    
    /// <summary>
    /// UnloadedPaperRollsReport
    /// </summary>
    public partial class UnloadedPaperRollsReport : System.Windows.Markup.IComponentConnector {
        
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
        /// Suppliers Name Field
        /// </summary>

        
        internal ERP.Core.UserControls.Styles.Components.DynaSearch Suppliers;

        /// <summary>
        /// Machines Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox Machines;

        /// <summary>
        /// Deposits Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox Deposits;
        

        /// <summary>
        /// PaperTypeId Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox PaperTypeId;
        

        /// <summary>
        /// UnloadTypeId Name Field
        /// </summary>

        
        internal System.Windows.Controls.ComboBox UnloadTypeId;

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
            System.Uri resourceLocater = new System.Uri("/ERP.Core;component/usercontrols/dynareports/unloadedpaperrollsreport/unloadedpaperroll" +
                    "sreport.xaml", System.UriKind.Relative);

#line 1 "..\..\..\..\UserControls\DynaReports\UnloadedPaperRollsReport\UnloadedPaperRollsReport.xaml"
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
            this.Suppliers = ((ERP.Core.UserControls.Styles.Components.DynaSearch)(target));
            return;
            case 4:
            this.Machines = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 5:
            this.Deposits = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.PaperTypeId = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 7:
            this.UnloadTypeId = ((System.Windows.Controls.ComboBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
