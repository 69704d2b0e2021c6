namespace ERP.Database
{
    /// <summary>
    /// Kind of pre-production work a cost is for (PreProductionCost.PreProductionWorkType): tools,
    /// stereotypes, foam and cardboard production.
    /// </summary>
    public enum PreProductionWorkType
    {
        NewTool,
        ToolRepair,
        ToolProduction,
        ToolFinding,
        Stereotype,
        FoamProduction,
        CardboardProduction,
        CardboardProductionDetail
    }
}
