/*
 * Static database lookups for products: one finds the customer linked to a product, the other
 * loads that product's inbound, passively invoiced transaction rows as row models. Each opens its
 * own short-lived context on the currently selected connection string.
 */
using ERP.Core.Helpers;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using LinqKit;
using MaterialDesignThemes.Wpf;
using Meziantou.Framework.Win32;
using Microsoft.Maps.MapControl.WPF;
using Microsoft.Web.WebView2.Core;
using MindFusion.Diagramming;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using TomsToolbox.Essentials;
using Control = System.Windows.Controls.Control;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Rectangle = System.Drawing.Rectangle;

namespace ERP.Core.Models
{
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns the customer id of the first matching reference row, or 0 when the product has
        /// none; no ordering is applied, so with several references the database decides which row
        /// comes first.
        /// </summary>
        public static int GetCustomerId(int productId)
        {
            using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.ProductCustomerReferences.Where(x => x.ProductId == productId).AsNoTracking().FirstOrDefault()?.CustomerId ?? 0;
            }
        }

        public static IEnumerable<DynaInboundProductTransactionRowModel> GetInboundProductTransactionRowsByProduct(int productId)
        {
            using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The passive invoicing id comes from app settings on every call rather than from
                // a constant.
                var passiveInvoicingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");

                // The Include loads each row's transaction, and ToList runs the query before the
                // context is disposed. The Select is deferred, so each row model is only built
                // when the caller enumerates the result.
                return dbContext.ProductTransactionRows
                .Include(nameof(ProductTransactionRow.ProductTransaction))
                .Where(x => !x.IsDeleted
                    && x.ProductId == productId
                    && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
                    && x.ProductTransaction.TransactionType.InvoicingId == passiveInvoicingId)
                .ToList()
                .Select(x =>
                {
                    return new DynaInboundProductTransactionRowModel(x);
                });
            }
        }

        /// <summary>
        /// FromArgb with three arguments gives fully opaque colors; all six are static and shared
        /// by every instance.
        /// </summary>
        private static Color _almostWhite = Color.FromArgb(254, 254, 254);
        private static Color _lightGray = Color.FromArgb(222, 222, 222);
        private static Color _gray = Color.FromArgb(174, 174, 174);
        private static Color _red = Color.FromArgb(194, 101, 101);
        private static Color _green = Color.FromArgb(132, 222, 120);
        private static Color _yellow = Color.FromArgb(245, 207, 56);
    }
}
