/*
 * Serves as the cache wrapper for the pallet product transaction rows report. Each CreateReport
 * call builds a new PalletProductTransactionRowsCrystal document. The caching settings are fixed:
 * always cacheable, no shared database logon, and the timeout from
 * CachedReportConstants.DEFAULT_TIMEOUT. The setters discard what they are given, so these values
 * cannot be changed from outside.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace ERP.Core.DynaReports.PaperRollsMovementsReport
{
    [ToolboxBitmap(typeof(ExportOptions), @"report.bmp")]
    public class CachedPalletProductTransactionRowsCrystal : Component, ICachedReport
    {
        public CachedPalletProductTransactionRowsCrystal()
        {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        public virtual ReportDocument CreateReport()
        {
            PalletProductTransactionRowsCrystal rpt = new PalletProductTransactionRowsCrystal();
            // The new document gets this component's Site before it is returned.
            rpt.Site = Site;
            return rpt;
        }

        /// <summary>
        /// Always returns null, so no request data goes into a custom cache key.
        /// </summary>
        public virtual String GetCustomizedCacheKey(RequestContext request)
        {
            String key = null;
            return key;
        }
    }
}
