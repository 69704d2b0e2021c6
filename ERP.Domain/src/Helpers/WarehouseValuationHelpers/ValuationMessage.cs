using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Describes an error or a warning raised while valuing the articles.
    /// </summary>
    public class ValuationMessage
    {
        /// <summary>
        /// Gets or sets the severity of the message.
        /// </summary>
        public ValuationSeverity Severity { get; set; }

        /// <summary>
        /// Gets or sets the article the message refers to.
        /// </summary>
        [JsonIgnore]
        [BsonIgnore]
        public ProductValuationResult Product { get; set; }

        /// <summary>
        /// Gets or sets the id of the article the message refers to.
        /// </summary>
        public Int32? ProductId { get; set; }

        /// <summary>
        /// Gets or sets the deposit the message refers to.
        /// </summary>
        public Int32? DepositId { get; set; }

        /// <summary>
        /// Gets or sets the date the message refers to.
        /// </summary>
        public DateTime? Date { get; set; }

        public String Message { get; set; }

        public Boolean IsError
        {
            get { return this.Severity == ValuationSeverity.Error; }
        }

        /// <summary>
        /// Formats the message together with the context that is available.
        /// </summary>
        /// <returns>The formatted message.</returns>
        public override String ToString()
        {
            // Only the parts that are set are shown, so a run warning prints as the bare message.
            var context = new List<String>();

            if (this.ProductId.HasValue)
            {
                context.Add("Product " + this.ProductId.Value.ToString());
            }

            if (this.DepositId.HasValue)
            {
                context.Add("Deposit " + this.DepositId.Value.ToString());
            }

            if (this.Date.HasValue)
            {
                // The date is printed without the time.
                context.Add(this.Date.Value.ToString("yyyy-MM-dd"));
            }

            if (context.Count == 0)
            {
                return this.Message;
            }

            // Example: "[Product 12 / Deposit 3 / 2024-03-31] message".
            return String.Format("[{0}] {1}", String.Join(" / ", context), this.Message);
        }
    }
}
