/*
 * Supplies cache settings and fresh report instances for the production-order-row stocks Crystal
 * report through ICachedReport. The three settings are fixed values, and their setters discard
 * whatever is assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace ERP.Core.DynaReports.ProductionOrderRowsStocksReport
{
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedProductionOrderRowsStocksCrystal : Component, ICachedReport
    {

        public CachedProductionOrderRowsStocksCrystal()
        {
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get { return true; }
            set { }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get { return false; }
            set { }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get { return CachedReportConstants.DEFAULT_TIMEOUT; }
            set { }
        }
        public virtual ReportDocument CreateReport()
        {
            ProductionOrderRowsStocksCrystal rpt = new ProductionOrderRowsStocksCrystal();
            // Copies this component's Site onto the new report so the report joins the same
            // component container.
            rpt.Site = this.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // Supplies no custom cache key for any request.
            String key = null;
            return key;
        }
    }
}
