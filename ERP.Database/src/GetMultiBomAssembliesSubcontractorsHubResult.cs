/*
 * Holds one row of a query result that also acts as a tree node. Child nodes live in Items and
 * stock rows in Stocks, and both are collections of this same type. Delimited string columns are
 * parsed lazily into cached RoutingInfo lists. The quantity getters form a chain:
 * TargetToSendProductQuantity feeds ToSendProductQuantity, which together with ToSendStockQuantity
 * drives HasEnoughQuantity and ToSendProductPercentage, and the percentage then drives
 * ToSendProductProgress. Assembly time is derived from EstimatedAssemblyTime and the rounded-up
 * order quantity.
 */
using static ERP.Database.Views.DeliveryItem;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Database
{
    public class GetMultiBomAssembliesSubcontractorsHubResult : Views.BaseViewItem
    {
        /// <summary>
        /// Backing fields are filled on the first read of their getters, and null means not built
        /// yet. A parsed list is built once and then cached, so changing its source string after
        /// the first read does not rebuild it.
        /// </summary>
        private ObservableCollection<GetMultiBomAssembliesSubcontractorsHubResult> _items;
        private List<RoutingInfo> _parsedToSendRoutingCycle;
        private List<RoutingInfo> _parsedOrderedToSendProducts;
        private List<RoutingInfo> _parsedArrivedToSendProducts;
        private List<RoutingInfo> _parsedReservedToSendProducts;
        private List<RoutingInfo> _parsedOrderedSubcontractorToSendProducts;
        private List<RoutingInfo> _parsedArrivedSubcontractorToSendProducts;
        private ObservableCollection<GetMultiBomAssembliesSubcontractorsHubResult> _stock;

        /// <summary>
        /// Created empty on first read, and the same instance is returned after that, so callers
        /// can add children without a null check.
        /// </summary>
        public ObservableCollection<GetMultiBomAssembliesSubcontractorsHubResult> Items
        {
            get
            {
                if ( _items == null )
                {
                    _items = new ObservableCollection<GetMultiBomAssembliesSubcontractorsHubResult>();
                }
                return _items;
            }
        }

        public List<RoutingInfo> ParsedToSendRoutingCycle
        {
            get
            {
                if ( _parsedToSendRoutingCycle == null )
                {
                    _parsedToSendRoutingCycle = new List<RoutingInfo>();

                    // A null or empty source yields an empty list rather than an error.
                    if ( !string.IsNullOrEmpty( ToSendRoutingCycle ) )
                    {
                        // Segments are separated by '-' and each segment's fields by a backslash,
                        // with the fields trimmed. For example, "CUT\P\D1 - ACQ\X\Y" gives one
                        // entry with MachineCode CUT, ScheduleStatus P and DeliveryDate D1. The
                        // ACQ segment is skipped. Every segment that is not skipped needs at least
                        // three fields, or the indexing throws.
                        foreach ( string routingInfo in ToSendRoutingCycle.Split( '-' ) )
                        {
                            string[] routingInfoData = routingInfo.Split( '\\' );

                            if ( routingInfoData[0].Trim() == "ACQ" )
                            {
                                continue;
                            }

                            _parsedToSendRoutingCycle.Add( new RoutingInfo
                            {
                                MachineCode = routingInfoData[0].Trim(),
                                ScheduleStatus = routingInfoData[1].Trim(),
                                DeliveryDate = routingInfoData[2].Trim()
                            } );
                        }
                    }
                }

                return _parsedToSendRoutingCycle;
            }
        }

        public List<RoutingInfo> ParsedOrderedToSendProducts
        {
            get
            {
                if ( _parsedOrderedToSendProducts == null )
                {
                    _parsedOrderedToSendProducts = new List<RoutingInfo>();

                    if ( !string.IsNullOrEmpty( OrderedToSendProducts ) )
                    {
                        // Entries are separated by '%' and their fields by a backslash. Each entry
                        // needs three fields: machine code, quantity and delivery date. The
                        // quantity and date are kept as trimmed strings, not parsed into numbers
                        // or dates.
                        foreach ( string routingInfo in OrderedToSendProducts.Split( '%' ) )
                        {
                            string[] routingInfoData = routingInfo.Split( '\\' );

                            _parsedOrderedToSendProducts.Add( new RoutingInfo
                            {
                                MachineCode = routingInfoData[0].Trim(),
                                Quantity = routingInfoData[1].Trim(),
                                DeliveryDate = routingInfoData[2].Trim()
                            } );
                        }
                    }
                }

                return _parsedOrderedToSendProducts;
            }
        }

        public List<RoutingInfo> ParsedArrivedToSendProducts
        {
            get
            {
                if ( _parsedArrivedToSendProducts == null )
                {
                    _parsedArrivedToSendProducts = new List<RoutingInfo>();

                    if ( !string.IsNullOrEmpty( ArrivedToSendProducts ) )
                    {
                        // Same '%' and backslash format as the ordered list, but only two fields
                        // are read, machine code and quantity, so each entry needs at least two.
                        foreach ( string routingInfo in ArrivedToSendProducts.Split( '%' ) )
                        {
                            string[] routingInfoData = routingInfo.Split( '\\' );

                            _parsedArrivedToSendProducts.Add( new RoutingInfo
                            {
                                MachineCode = routingInfoData[0].Trim(),
                                Quantity = routingInfoData[1].Trim()
                            } );
                        }
                    }
                }

                return _parsedArrivedToSendProducts;
            }
        }

        public List<RoutingInfo> ParsedReservedToSendProducts
        {
            get
            {
                if ( _parsedReservedToSendProducts == null )
                {
                    _parsedReservedToSendProducts = new List<RoutingInfo>();

                    if ( !string.IsNullOrEmpty( ReservedToSendProducts ) )
                    {
                        // Two-field '%' format: machine code and quantity. Any third field is
                        // ignored.
                        foreach ( string routingInfo in ReservedToSendProducts.Split( '%' ) )
                        {
                            string[] routingInfoData = routingInfo.Split( '\\' );

                            _parsedReservedToSendProducts.Add( new RoutingInfo
                            {
                                MachineCode = routingInfoData[0].Trim(),
                                Quantity = routingInfoData[1].Trim()
                            } );
                        }
                    }
                }

                return _parsedReservedToSendProducts;
            }
        }

        public List<RoutingInfo> ParsedOrderedSubcontractorToSendProducts
        {
            get
            {
                if ( _parsedOrderedSubcontractorToSendProducts == null )
                {
                    _parsedOrderedSubcontractorToSendProducts = new List<RoutingInfo>();

                    if ( !string.IsNullOrEmpty( OrderedSubcontractorToSendProducts ) )
                    {
                        // Three-field '%' format: machine code, quantity and delivery date, the
                        // same as ParsedOrderedToSendProducts.
                        foreach ( string routingInfo in OrderedSubcontractorToSendProducts.Split( '%' ) )
                        {
                            string[] routingInfoData = routingInfo.Split( '\\' );

                            _parsedOrderedSubcontractorToSendProducts.Add( new RoutingInfo
                            {
                                MachineCode = routingInfoData[0].Trim(),
                                Quantity = routingInfoData[1].Trim(),
                                DeliveryDate = routingInfoData[2].Trim()
                            } );
                        }
                    }
                }

                return _parsedOrderedSubcontractorToSendProducts;
            }
        }

        public List<RoutingInfo> ParsedArrivedSubcontractorToSendProducts
        {
            get
            {
                if ( _parsedArrivedSubcontractorToSendProducts == null )
                {
                    _parsedArrivedSubcontractorToSendProducts = new List<RoutingInfo>();

                    if ( !string.IsNullOrEmpty( ArrivedSubcontractorToSendProducts ) )
                    {
                        // Two-field '%' format: machine code and quantity.
                        foreach ( string routingInfo in ArrivedSubcontractorToSendProducts.Split( '%' ) )
                        {
                            string[] routingInfoData = routingInfo.Split( '\\' );

                            _parsedArrivedSubcontractorToSendProducts.Add( new RoutingInfo
                            {
                                MachineCode = routingInfoData[0].Trim(),
                                Quantity = routingInfoData[1].Trim()
                            } );
                        }
                    }
                }

                return _parsedArrivedSubcontractorToSendProducts;
            }
        }

        /// <summary>
        /// Lazily created like Items. Each entry is a stock row whose ToSendStock columns feed
        /// ToSendStockQuantity.
        /// </summary>
        public ObservableCollection<GetMultiBomAssembliesSubcontractorsHubResult> Stocks
        {
            get
            {
                if ( _stock == null )
                {
                    _stock = new ObservableCollection<GetMultiBomAssembliesSubcontractorsHubResult>();
                }
                return _stock;
            }
        }

        /// <summary>
        /// Adds the deposit stock of the non-subcontractor stock rows, counting a null stock as 0.
        /// For example, the rows 10 (own), null (own) and 5 (subcontractor) give 10.
        /// </summary>
        public decimal ToSendStockQuantity => Stocks
                .Where( x => !x.ToSendStockIsSubcontractor )
                .Sum( x => x.ToSendStockDepositStock ?? 0 );

        /// <summary>
        /// A null ratio counts as 1, and the product is rounded up. For example, quantity 7 with
        /// ratio 1.5 gives 10.5, which becomes 11.
        /// </summary>
        public decimal TargetToSendProductQuantity => Math.Ceiling( PurchaseOrderQuantity * ( ToSendProductRatio ?? 1 ) );

        public decimal ToSendProductQuantity
        {
            get
            {
                // The quantity already sent is subtracted from the target, with null counting as
                // 0. For example, 11 − 4 gives 7.
                decimal productQuantity = TargetToSendProductQuantity - ( SentToSendProductQuantity ?? 0 );

                // Clamped at zero, so over-sending (11 − 15) reports 0 rather than a negative
                // amount.
                if ( productQuantity < decimal.Zero )
                {
                    productQuantity = decimal.Zero;
                }

                return productQuantity;
            }
        }

        public bool HasEnoughQuantity
        {
            get
            {
                // If any direct child has no children of its own, the result is true only when
                // every such leaf child has enough. Children that do have children, and this
                // node's own stock, are then ignored.
                if ( Items.Any( x => !x.Items.Any() ) )
                {
                    return Items
                        .Where( x => !x.Items.Any() )
                        .All( x => x.HasEnoughQuantity );
                }

                // Without leaf children, the node compares its own non-subcontractor stock with
                // what is still to send. For example, stock 10 against 7 gives true.
                return ToSendStockQuantity >= ToSendProductQuantity;
            }
        }

        public decimal ToSendProductPercentage
        {
            get
            {
                // With leaf children, the result is the plain average of their percentages.
                // Non-leaf children and this node's own stock are not counted.
                if ( Items.Any( x => !x.Items.Any() ) )
                {
                    return Items
                        .Where( x => !x.Items.Any() )
                        .Average( x => x.ToSendProductPercentage );
                }

                // Nothing left to send counts as complete rather than dividing by zero.
                if ( ToSendProductQuantity == decimal.Zero )
                {
                    return 100;
                }

                // Stock is taken as a share of what is still to send, capped at 100. For example,
                // 5 of 8 gives 62.5, while 10 of 7 gives about 142.9, which is capped to 100.
                decimal percentage = ( ToSendStockQuantity * 100 ) / ToSendProductQuantity;

                return percentage > 100 ? 100 : percentage;
            }
        }

        public int ToSendProductProgress
        {
            get
            {
                // Maps the percentage to a band from 1 to 4: at least 100 gives 1, at least 80
                // gives 2, at least 50 gives 3, and anything lower gives 4. For example, 62.5
                // falls in band 3. Each check recomputes the percentage, including any recursion
                // into the children.
                if ( ToSendProductPercentage >= 100 )
                {
                    return 1;
                }

                if ( ToSendProductPercentage >= 80 )
                {
                    return 2;
                }

                if ( ToSendProductPercentage >= 50 )
                {
                    return 3;
                }

                return 4;
            }
        }

        public int AssemblyTotalSeconds
        {
            get
            {
                // A null EstimatedAssemblyTime counts as 0, and it is multiplied by the order
                // quantity rounded up. For example, 45 × ceil(10.2) = 45 × 11 = 495.
                // Convert.ToInt32 throws OverflowException if the rounded quantity is outside the
                // int range.
                return ( EstimatedAssemblyTime ?? 0 ) * Convert.ToInt32( Math.Ceiling( PurchaseOrderQuantity ) );
            }
        }

        public decimal AssemblyTotalMinutes
        {
            get
            {
                // Divides by 60 as a decimal and rounds up, so 495 seconds gives 8.25, which
                // becomes 9 minutes.
                return Math.Ceiling( AssemblyTotalSeconds / (decimal)60 );
            }
        }

        public decimal AssemblyTotalHours
        {
            get
            {
                // Not rounded, so 9 minutes gives 0.15 hours.
                return AssemblyTotalMinutes / 60;
            }
        }

        public int PurchaseOrderId { get; set; }
        public int PurchaseOrderRowId { get; set; }
        public int ToSendProductionOrderRowId { get; set; }
        public int ProductionOrderRowId { get; set; }
        public int OrderedProductId { get; set; }
        public int? ToSendProductId { get; set; }
        public int SupplierId { get; set; }

        public string PurchaseOrderNumber { get; set; }
        public DateTime PurchaseOrderDate { get; set; }
        public DateTime PurchaseOrderDeliveryDate { get; set; }
        public string PurchaseOrderDeliveryModeCode { get; set; }
        public string PurchaseOrderDeliveryModeDescription { get; set; }
        public string PurchaseOrderDeliveryModeColor { get; set; }
        public int AvailableDailyWorkingHours { get; set; }
        public int OrderId { get; set; }
        public string OrderDocumentNumber { get; set; }
        public string PurchaseOrderCustomerCode { get; set; }
        public string PurchaseOrderCustomerName1 { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName1 { get; set; }
        public string SupplierName2 { get; set; }
        public string SupplierName3 { get; set; }
        public string OrderNumber { get; set; }
        public DateTime OrderDate { get; set; }
        public decimal PurchaseOrderQuantity { get; set; }
        public string PurchaseOrderMeasureUnit { get; set; }
        public string OrderedProductGroupCode { get; set; }
        public string OrderedProductGroupDescription { get; set; }
        public string OrderedProductCode { get; set; }
        public string OrderedProductDescription1 { get; set; }
        public string OrderedProductDescription2 { get; set; }
        public string OrderedProductDescription3 { get; set; }
        public string ToSendOrderNumber { get; set; }
        public DateTime ToSendOrderDate { get; set; }
        public string ToSendProductGroupCode { get; set; }
        public string ToSendProductGroupDescription { get; set; }
        public string ToSendProductCode { get; set; }
        public string ToSendProductDescription1 { get; set; }
        public string ToSendProductDescription2 { get; set; }
        public string ToSendProductDescription3 { get; set; }
        /// <summary>
        /// Multiplies PurchaseOrderQuantity in TargetToSendProductQuantity, where null is treated
        /// as 1.
        /// </summary>
        public decimal? ToSendProductRatio { get; set; }
        public decimal? ToSendNumberOut { get; set; }
        /// <summary>
        /// Multiplied by the rounded-up order quantity in AssemblyTotalSeconds, where null counts
        /// as 0.
        /// </summary>
        public int? EstimatedAssemblyTime { get; set; }
        /// <summary>
        /// The raw delimited strings in this group are only read through their Parsed counterparts
        /// above.
        /// </summary>
        public string ToSendRoutingCycle { get; set; }
        public string OrderedToSendProducts { get; set; }
        public string ReservedToSendProducts { get; set; }
        public string ArrivedToSendProducts { get; set; }
        public string OrderedSubcontractorToSendProducts { get; set; }
        public string ArrivedSubcontractorToSendProducts { get; set; }
        /// <summary>
        /// Subtracted from the target in ToSendProductQuantity, where null counts as 0.
        /// </summary>
        public decimal? SentToSendProductQuantity { get; set; }
        public int? ToSendStockDepositId { get; set; }
        /// <summary>
        /// Stock rows with this flag set are left out of ToSendStockQuantity.
        /// </summary>
        public bool ToSendStockIsSubcontractor { get; set; }
        public string ToSendStockDepositCode { get; set; }
        public string ToSendStockDepositDescription { get; set; }
        /// <summary>
        /// Summed by ToSendStockQuantity across the entries in Stocks, where null counts as 0.
        /// </summary>
        public decimal? ToSendStockDepositStock { get; set; }
        public string ToSendStockDepositLocationCode { get; set; }
    }
}
