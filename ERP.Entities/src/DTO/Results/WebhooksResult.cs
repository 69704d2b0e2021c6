/*
 * Wraps a dictionary of results, and the constructor stores the given dictionary as is.
 */
using System.Collections.Generic;

namespace ERP.Entities.DTO.Results
{
    public class WebhooksResult<K,D>
    {
        public Dictionary<K,D> Data { get; set; }

        public WebhooksResult(Dictionary<K,D> data)
        {
            Data = data;
        }
    }
}
