using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.Images;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel
    {
        private BitmapImage _image;

        /// <summary>
        /// The image the row's window shows for its product.
        /// </summary>
        public BitmapImage Image
        {
            get => _image;
            set
            {
                _image = value;
                NotifyPropertyChanged(nameof(Image));
            }
        }

        /// <summary>
        /// The logo of the recycling company the product is registered with (its recycling code's
        /// logo); null without a product, a recycling code or a logo.
        /// </summary>
        public async Task<BitmapImage> GetProductCompanyLogo(int? productId)
        {
            if (productId == null)
                return null;

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                string base64Logo = await dbContext.Products
                    .Where(x => x.Id == productId && x.RecyclingCodeId != null)
                    .Select(x => x.RecyclingCode.Base64Logo)
                    .FirstOrDefaultAsync();
                return string.IsNullOrEmpty(base64Logo) ? null : Images.ConvertFromBase64(base64Logo);
            }
        }
    }
}
