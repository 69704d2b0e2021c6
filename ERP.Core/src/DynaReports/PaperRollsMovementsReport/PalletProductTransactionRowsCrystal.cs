/*
 * Binds an embedded Crystal Reports layout to a typed report object with seven sections and two
 * parameters. Sections are read by position: two plain sections, a group header at index 2, a
 * detail-like section at 3, a group footer at 4, then two more. Parameter_StartDate and
 * Parameter_EndDate read parameter fields 0 and 1. Every accessor depends on the .rpt keeping its
 * section order and parameter order, since nothing here looks them up by name.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace ERP.Core.DynaReports.PaperRollsMovementsReport
{
    public class PalletProductTransactionRowsCrystal : ReportClass
    {
        public PalletProductTransactionRowsCrystal()
        {
        }

        public override string ResourceName
        {
            get { return "PalletProductTransactionRowsCrystal.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            // Resource path under the PaperRollsMovementsReport namespace. It must equal the
            // manifest name of the embedded .rpt, or loading fails.
            get { return "ERP.Core.DynaReports.PaperRollsMovementsReport.PalletProductTransactionRowsCrystal.rpt"; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1 => ReportDefinition.Sections[0];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 => ReportDefinition.Sections[1];

        /// <summary>
        /// Index 2 is the group header, so the numbered Section properties skip it; SectionN does
        /// not mean Sections[N-1] from here on.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection1 => ReportDefinition.Sections[2];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 => ReportDefinition.Sections[3];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection1 => ReportDefinition.Sections[4];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 => ReportDefinition.Sections[5];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 => ReportDefinition.Sections[6];

        /// <summary>
        /// Read by index, not by name. Swapping the parameter order in the .rpt would silently
        /// exchange start and end dates for callers of these properties.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_StartDate => DataDefinition.ParameterFields[0];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_EndDate => DataDefinition.ParameterFields[1];
    }
}
