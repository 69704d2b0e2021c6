/*
 * Supplies a cacheable report source for the pallet-type product transaction rows Crystal report.
 * Each call to CreateReport builds a new PalletTypeProductTransactionRowsCrystal document that
 * shares this component's Site, while the three properties return fixed caching settings.
 */
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using System;
using System.ComponentModel;
using System.Drawing;

namespace ERP.Core.DynaReports.PalletTypeProductTransactionRowsReport
{
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedPalletTypeProductTransactionRowsCrystal : Component, ICachedReport
    {
        public CachedPalletTypeProductTransactionRowsCrystal()
        {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get { return true; }
            // The setter discards its value, so IsCacheable stays true; ShareDBLogonInfo and
            // CacheTimeOut ignore assignments in the same way.
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get { return false; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get { return CachedReportConstants.DEFAULT_TIMEOUT; }
            set { }
        }

        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
        {
            var report = new PalletTypeProductTransactionRowsCrystal();


            // The new document takes this component's Site, so it sits in the same container as
            // this component.
            report.Site = Site;

            return report;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // Returning null supplies no custom cache key for any request.
            string key = null;
            return key;
        }
    }
}
