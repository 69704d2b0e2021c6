using ERP.Core.Config;
using ERP.Core.Helpers.ViewModels;
using ERP.Core.Services.System;
using ERP.Core.Services.System.Implementations;
using ERP.Core.UserControls.Styles.Dialogs;
using ERP.Core.ViewModels.Prototypes;
using ERP.Core.ViewModels.Prototypes.BomTypes;
using ERP.Domain.Common.Entities.Query.Query;
using ERP.Domain.Config.Entities.Query;
using ERP.Domain.Config.Entities.Query.Queries;
using ERP.Domain.Prototypes.Entities.Query.Queries;
using ERP.Domain.Prototypes.Entities.Query.QueryItems;
using ERP.Enums.Entities;
using ERP.Utilities;
using ERP.Utilities.Constants;
using MongoDB.Bson;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Prototypes.BomTypes
{
    /// <summary>
    /// Interaction logic for BoxBomPrototype.xaml
    /// </summary>
    public partial class BoxBomPrototype
    {
        /// <summary>
        /// No DataContext is set here, so bindings resolve against the one inherited from the
        /// hosting element. The host must supply a view model matching this form's paths.
        /// </summary>
        public BoxBomPrototype()
        {
            InitializeComponent();
        }
    }
}
