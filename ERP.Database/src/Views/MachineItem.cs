/*
 * A machine row of a list: the codes, descriptions, unit lists, flags and lead time read from the
 * view, plus three computed strings that turn resource keys and the rotate flag into text in the
 * current UI culture.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A machine in the list, with its printing, painting and gluing units.
    /// </summary>
    public class MachineItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string GluingUnits { get; set; }
        public string PaintingUnits { get; set; }
        public string PrintingUnits { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string CommercialDescription { get; set; }
        public string MachineGroupNameResourceKey { get; set; }
        public string CuttingModeNameResourceKey { get; set; }
        public bool? CanInfeederRotate { get; set; }
        public bool SkipFeed { get; set; }
        public int LeadTime { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// The group's resource key is looked up in the localization resources; a null key gives an
        /// empty string without a lookup.
        /// </summary>
        public string TranslatedMachineGroup => MachineGroupNameResourceKey != null ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(MachineGroupNameResourceKey) : string.Empty;
        public string TranslateMachineCuttingType => CuttingModeNameResourceKey != null ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(CuttingModeNameResourceKey) : string.Empty;
        /// <summary>
        /// Only true gives the Yes button text; false and null both give the No text.
        /// </summary>
        public string CanInfeederRotate_Export => CanInfeederRotate == true ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
    }
}
