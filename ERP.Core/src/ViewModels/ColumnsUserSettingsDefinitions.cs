namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The column indexes of the lists whose exports keep each user's column choices, in the order
    /// of the list's columns.
    /// </summary>
    public static class ColumnsUserSettingsDefinitions
    {
        public enum CronJobsViewLists
        {
            Name,
            LogEventId,
            ExecutionTime,
            ExecutablePath,
            ExecutableArguments,
            InternalCronJobId,
            MaxRepetitions,
            ExecutedRepetitions,
            LastRun
        }

        public enum PurchaseLimitsViewLists
        {
            Code,
            Description,
            Dimensions
        }
    }
}
