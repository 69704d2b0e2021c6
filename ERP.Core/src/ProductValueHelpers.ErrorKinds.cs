/*
 * Declares an enum of three error kinds, nested in the static partial ProductValueHelpers class.
 */
using DocumentFormat.OpenXml.Presentation;
using ERP.Database;
using Microsoft.Maps.MapControl.WPF;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using ERP.Domain.Interfaces;
using System.Data.Entity;
using System.Resources;
using System.Windows.Resources;
using MindFusion.Diagramming;
using System.Linq.Expressions;
using System.Timers;
using System.Windows.Media.Converters;

namespace ERP.Core
{
    public static partial class ProductValueHelpers
    {
         /// <summary>
         /// Values are implicit (0, 1, 2 in order), so reordering or inserting members changes any
         /// stored numbers.
         /// </summary>
         public enum ProductValueErrorEnum
        {
            /// <summary>
            /// Being 0, this is also the enum's default value.
            /// </summary>
            NoCostFound,
            NoMonthlyValueFound,
            OutdatedCost
        }

    }
}
