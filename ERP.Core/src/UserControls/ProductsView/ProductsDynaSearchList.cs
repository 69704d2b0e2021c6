using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using Meziantou.Framework.Win32;
using Microsoft.Win32;
using System.Windows;

namespace ERP.Core.UserControls.ProductsView
{
    public partial class ProductsDynaSearchList
    {
    }
}
