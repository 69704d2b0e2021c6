/*
 * Groups webhook payloads under a webhook id: sales order line status rows, line ids, or product
 * ids mapped to integers. Each constructor stores the collection it is given as is and leaves
 * WebhookId at 0 until it is set.
 */
using ERP.Entities.DTO.Results;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ERP.Entities.DTO.Requests
{
    public class SalesOrderProductUpdateEventRequest
    {
        /// <summary>
        /// System.Text.Json writes and reads these two properties under the keys orders and
        /// webhookId.
        /// </summary>
        [JsonPropertyName("orders")]
        public List<SalesOrderLineStatusResult> Orders { get; set; }
        [JsonPropertyName("webhookId")]
        public int WebhookId { get;  set; }

        public SalesOrderProductUpdateEventRequest(List<SalesOrderLineStatusResult> data)
        {
            Orders = data;
        }
    }


    public class WebhookEventGroup
    {
        public List<int> SalesOrderLineIds { get; set; }
        public int WebhookId { get; set; }
        public WebhookEventGroup(List<int> data) 
        {
            SalesOrderLineIds = data;
        }
    }

    public class WebhookEventGroupProductVariant
    {
        public Dictionary<string,int> ProductIDs{ get; set; }
        public int WebhookId { get; set; }
        public WebhookEventGroupProductVariant(Dictionary<string,int> data)
        {
            ProductIDs = data;
        }
    }
}
