namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="ApplicationFunctionalities" />.
    /// </summary>
    public enum ApplicationFunctionalities
    {
        /// <summary>
        /// Defines the Add.
        /// </summary>
        Add,

        /// <summary>
        /// Defines the AdvancedFilter.
        /// </summary>
        AdvancedFilter,

        /// <summary>
        /// Defines the BulkAdd.
        /// </summary>
        BulkAdd,

        /// <summary>
        /// Defines the BulkEdit.
        /// </summary>
        BulkEdit,

        /// <summary>
        /// Defines the CommandsList.
        /// </summary>
        CommandsList,

        /// <summary>
        /// Defines the Custom.
        /// </summary>
        Custom,

        /// <summary>
        /// Defines the Delete.
        /// </summary>
        Delete,

        /// <summary>
        /// Defines the Edit.
        /// </summary>
        Edit,

        /// <summary>
        /// Defines the EditableList.
        /// </summary>
        EditableList,

        /// <summary>
        /// Defines the Grid.
        /// </summary>
        Grid,

        /// <summary>
        /// Defines the InlineEditableList.
        /// </summary>
        InlineEditableList,

        /// <summary>
        /// Defines the Report.
        /// </summary>
        Report,

        /// <summary>
        /// Defines the SearchList.
        /// </summary>
        SearchList,

        /// <summary>
        /// Defines the Send.
        /// </summary>
        Send,

        /// <summary>
        /// Defines the TreeViewEditableList.
        /// </summary>
        TreeViewEditableList,

        /// <summary>
        /// Defines the View.
        /// </summary>
        View,

        /// <summary>
        /// Defines the ViewList.
        /// </summary>
        ViewList

    }
}
