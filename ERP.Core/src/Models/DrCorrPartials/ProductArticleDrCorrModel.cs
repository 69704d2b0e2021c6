/*
 * Wraps a Product so it exposes the bill-of-material style members of this model family, and most
 * of those members return fixed, null or empty values. Paper type, certification and maximum
 * meters are read lazily from the database, each through its own short-lived context, and are kept
 * in fields for later reads. BomDetail is rebuilt from those lazy values on every access.
 * ProductionOrderRowId should be set before MaxMeters is first read, because a length found for a
 * row is cached and is not looked up again.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;

#endregion using

namespace ERP.Core.Models.DrCorrPartials
{
    public class ProductArticleDrCorrModel : BaseDrCorrModel
    {
        public Product Entity { get; set; }

        private PaperType _paperType;

        private Certification _certification;

        public int? _maxMeters;

        public ProductArticleDrCorrModel(Product product)
        {
            // The constructor blanks these fields on the caller's own product object, not on a
            // copy, so FirstCustomerReference always yields an empty string.
            product.Code = string.Empty;
            product.ExternalCode = string.Empty;
            Entity = product;
        }

        public int ProductionOrderRowId { get; set; }

        public string FirstCustomerReference => Entity.Code;

        public string Description1 => Entity.Description1;

        public string Description2 => Entity.Description2;

        public string Description3 => Entity.Description3;

        /// <summary>
        /// Only non-empty descriptions are joined: "A", null, "C" gives "A - C", and three empty
        /// values give "".
        /// </summary>
        public string Descriptions
        {
            get
            {
                List<string> descriptionsList = new List<string>();
                
                if(!String.IsNullOrEmpty(Description1))
                {
                    descriptionsList.Add(Description1);
                }

                if(!String.IsNullOrEmpty(Description2))
                {
                    descriptionsList.Add(Description2);
                }

                if (!String.IsNullOrEmpty(Description3))
                {
                    descriptionsList.Add(Description3);
                }

                return String.Join(" - ", descriptionsList);
            }
        }
        public bool BomIsFirstProduction => false;

        public string FirstCustomerCode => null;

        public PaperType PaperType
        {
            get
            {
                // The fallback below means the field is never null after the first read, so the
                // query runs at most once per instance.
                if (_paperType == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // This takes the first non-deleted paper type range linked to the product,
                        // and the query sets no ordering.
                        _paperType = dbContext.PaperTypeProductRanges
                            .Where(x => x.ProductId == Entity.Id && !x.IsDeleted)
                            .Select(x => x.PaperType)
                            .FirstOrDefault();

                        if (_paperType == null)
                        {
                            // This placeholder with code "ND" lets BomDetail and Outerliner read
                            // PaperType.Code without a null check when no range exists.
                            _paperType = new PaperType()
                            {
                                Code = "ND"
                            };
                        }
                    }
                }

                return _paperType;
            }

        }

        public Certification Certification
        {
            get
            {
                // Unlike PaperType, a missing certification stays null, so the query repeats on
                // every read.
                if (_certification == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _certification = dbContext.Certifications
                            .Where(x => x.Id == Entity.CertificationId)
                            .FirstOrDefault();
                    }
                }

                return _certification;
            }
        }

        public string CertificationPercentageString
        {
            get
            {
                // Percentage is read only when the product has a certification id, and it is
                // turned into a whole number through Convert.ToInt32.
                if (Entity.CertificationId.HasValue)
                {
                    return Convert.ToInt32(Certification.Percentage).ToString();
                }

                return null;
            }
        }

        public int MaxMeters
        {
            get
            {
                // A value is cached only when the production order row is found, otherwise the
                // query repeats and the sentinel below is returned.
                if (!_maxMeters.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var wp = dbContext.ProductionOrderRows.Where(x => x.Id == ProductionOrderRowId).FirstOrDefault();
                        if(wp != null)
                        {
                            // Linear meters are worked out from the row's product and quantity,
                            // and the cast to int drops any fraction.
                            _maxMeters = (int)wp.ProductId.GetLinearMetersFromWeight(wp.Quantity);
                        }
                    }
                }

                // 999999 marks an unknown length and is checked for by SheetLengthMillimeters.
                return _maxMeters ?? 999999;
            }
        }

        /// <summary>
        /// For example, MaxMeters 1200 gives 1200000 mm, while the 999999 sentinel passes through
        /// unchanged instead of being multiplied.
        /// </summary>
        public int SheetLengthMillimeters => MaxMeters != 999999 ? MaxMeters * 1000 : 999999;

        public int SheetLengthMeters => MaxMeters;

        /// <summary>
        /// A new detail is built on each access, and Outerliner and ProductionQuality each build
        /// one again. Width is Dimension1 truncated, or 0 when it is null.
        /// </summary>
        public BomDetail BomDetail => new BomDetail()
        {
            SheetWidth = (int)Entity.Dimension1.GetValueOrDefault(),
            SheetLength = SheetLengthMillimeters,
            Certification = Certification,
            ProductionQuality = new Quality()
            {
                Code = PaperType.Code,
                Outerliner = PaperType
            }
        };

        public string FluteType => "X";

        public string Outerliner => BomDetail.ProductionQuality.Outerliner.Code;

        public Quality ProductionQuality => BomDetail.ProductionQuality;

        public int? BoxWidth => null;

        public int? BoxLength => null;

        public int? BoxHeight => null;

        public string BomStereoFirstAttachment => null;

        public string NoQualityChangeAllowed => null;

        public string NoRoutingChangeAllowed => null;

        /// <summary>
        /// This is returned as the text "true" or "false", not as a bool.
        /// </summary>
        public string IsFscRequired => Entity.CertificationId.HasValue ? "true" : "false";

        /// <summary>
        /// Each of these list members returns a new empty list on every read.
        /// </summary>
        public List<BomScoreTypeModel> ScoresOnCorrugator => new List<BomScoreTypeModel>();

        public List<BomScoreTypeModel> TapesOnCorrugator => new List<BomScoreTypeModel>();

        public List<BomScoreTypeModel> NotesTapesOnCorrugator => new List<BomScoreTypeModel>();

        public List<BomScoreTypeModel> ScoresOnConversion => new List<BomScoreTypeModel>();

        public BomRoutingModel LastBomRoutingModel => null;

        public string PalletPattern => null;

        public string Strapping => null;

        public string Wrapping => null;

        public Dictionary<string, int> LabelTypes => new Dictionary<string, int>();

        /// <summary>
        /// There is one routing, on a machine with code "ROL01", and it is built anew on each read.
        /// </summary>
        public List<BomRoutingModel> BomRoutingModels => new List<BomRoutingModel>()
        {
            new BomRoutingModel(new BomRouting()){Machine = new Machine() { Code = "ROL01"}}
        };

        public string NoTrimRequired => "true";
    }
}
