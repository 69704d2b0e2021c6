using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The figures a list shows about its records, one value per label, each starting at 0.
    /// </summary>
    public class StatisticalDatasCollection<TLabel> : Dictionary<TLabel, decimal>
    {
        public StatisticalDatasCollection(params TLabel[] labels)
        {
            foreach (var label in labels)
            {
                this[label] = 0;
            }
        }
    }

    /// <summary>
    /// The figures a list can show about its records.
    /// </summary>
    public enum StatisticaLabels
    {
        ActiveRecords,
        Records
    }
}
