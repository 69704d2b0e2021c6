using DocumentFormat.OpenXml.Presentation;
using ERP.Communications.Mail;
using ERP.DataView.Integrated;
using ERP.Database.Database;
using ERP.DataView.Integrated.Database;
using ERP.DataView.Integrated.Domain;
using ERP.DataView.Integrated.Utilities;
using ERP.Database;
using ERP.Domain.Database;
using ERP.Domain.DynamicValidation;
using ERP.Shell.Classes.Localization;
using ERP.Utilities.ChangeTracking;
using ERP.Utilities.FileDialog;
using ERP.ViewControls.DataProviders.DataViewData;
using ERP.ViewControls.DataProviders.Declarations;
using ERP.ViewControls.DataProviders.ProductValue;
using ERP.ViewControls.ViewControlExceptions;
using Microsoft.Maps.MapControl.WPF;
using Posta;
using System.Linq.Dynamic.Core;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using ERP.Domain.Database.ERPCustomer;
using ERP.Domain.Interfaces;
using ERP.Domain.Declarations;
using ERP.Domain.Classes;
using ERP.Domain.Database.ERPCommon;
using ERP.Domain.Database.ERPCommon.Product;
using ERP.Domain.Database.ERPCommon.ProductValue;
using ERP.Domain.Database.ERPCommon.Translation;
using ERP.Domain.Database.ERPCommon.User;
using ERP.Domain.Database.ERPCustomer.Production;
using ERP.Enums.Common;
using ERP.Shell.Classes.Utilities;
using ERP.ViewControls;
using ERP.ViewControls.Elements.Button;
using ERP.ViewControls.Elements.CanvasLayoutView;
using ERP.ViewControls.Elements.Label;
using ERP.ViewControls.ViewControls.DataViews.DataGridView;
using ERP.ViewControls.Classes.ApplicationChannels;
using ERP.ViewControls.DataProviders;
using ERP.ViewControls.DataProviders.CurrencyTranslation;
using ERP.ViewControls.DataProviders.ProductValueProvider;
using ERP.ViewControls.Integration.CanvasLayoutView.Presenters;
using ERP.ViewControls.DataProviders.Exceptions;
using ERP.ViewControls.DataProviders.Utilities;
using ERP.ViewControls.Interfaces;
using ERP.ViewControls.Interfaces.Dialog;
using ERP.ViewControls.Interfaces.Property;
using ERP.ViewControls.Interfaces.TreeView;
using ERP.ViewControls.TreeViewControl;
using ERP.Utilities;
using ERP.ViewControls.CustomControls;
using System.Data.Entity;
using ERP.Enums.KeyedObjects;
using ERP.Core.ViewControls;
using ERP.Domain.Classes.DataExport;
using System.Resources;
using ERP.ViewControls.BindingManagement;
using System.Windows.Resources;
using MindFusion.Diagramming;
using System.Linq.Expressions;
using System.Timers;
using ERP.Domain.Database.ERPCustomer.IFC;
using ERP.Domain.Database.ERPCommon.MeasurementUnit;
using ERP.ViewControls.BindingManagement.Validation;
using ERP.Domain.Database.ERPCommon.Legacy;
using System.Windows.Media.Converters;
using ERP.Domain.Database.ERPCustomer.Planning;
using ERP.Domain.Database.ERPInstallation.AdditionalData;
using ERP.Backend.Business.Products.ProductValues;

namespace ERP.Core
{
    public static partial class ProductValueHelpers
    {
         /// <summary>
         /// Kinds of problems that can be found while a product's value is worked out. The values
         /// carry no explicit numbers, so they run from zero in declaration order; reordering or
         /// inserting members changes the stored number of every later member wherever these are
         /// persisted or compared as integers.
         /// </summary>
         public enum ProductValueErrorEnum
        {
            /// <summary>
            /// No cost could be found for the product, so no value can be derived from cost.
            /// </summary>
            NoCostFound,
            /// <summary>
            /// No monthly value exists for the product in the period being valued.
            /// </summary>
            NoMonthlyValueFound,
            /// <summary>
            /// A cost exists but is out of date; it is kept apart from the two cases above because
            /// a value can still be derived from it.
            /// </summary>
            OutdatedCost
        }

    }
}
