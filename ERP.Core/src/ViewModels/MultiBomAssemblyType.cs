namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The assembly setting a multi-BOM offers on its add and edit screens; each member's label is
    /// the resource "MultiBomAssemblyTypeEnum." followed by its name. How one order is then
    /// assembled is ERP.Core.Models.MultiBomAssemblyType.
    /// </summary>
    public enum MultiBomAssemblyType
    {
        AlwaysAssembled,
        AlwaysNotAssembled,
        AskForAssemblyType,
    }
}
