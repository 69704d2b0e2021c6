/*
 * Wraps a list of results with a webhook id, which stays 0 until set.
 */
using System.Collections.Generic;

namespace ERP.Entities.DTO.Results
{
    public class WebhookResult<T>
    {
        public List<T> Data { get; set; }
        public int WebhookId { get; set; }

        public WebhookResult(List<T> data)
        {
            Data = data;
        }
    }
}
