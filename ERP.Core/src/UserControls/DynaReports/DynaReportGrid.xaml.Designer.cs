namespace ERP.Core.UserControls.DynaReports {
    
    
    /// <summary>
    /// DynaReportGrid
    /// </summary>
    public partial class DynaReportGrid : System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        /// <summary>
        /// BaseDynaReportGrid Name Field
        /// </summary>
        
        internal System.Windows.Controls.DataGrid BaseDynaReportGrid;
        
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
            System.Uri resourceLocater = new System.Uri("/ERP.Core;component/usercontrols/dynareports/dynareportgrid.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\UserControls\DynaReports\DynaReportGrid\DynaReportGrid.xaml"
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
            this.BaseDynaReportGrid = ((System.Windows.Controls.DataGrid)(target));
            
            #line 26 "..\..\..\UserControls\DynaReports\DynaReportGrid\DynaReportGrid.xaml"
            this.BaseDynaReportGrid.AutoGeneratingColumn += new System.EventHandler<System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs>(this.BaseDynaReportGrid_AutoGeneratingColumn);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
