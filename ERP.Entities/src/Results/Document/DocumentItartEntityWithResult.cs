/*
 * Pairs an itart instance with an ArticuloKeyValueResult in one object, with no logic of its own.
 */
using ERP.Entities.Results.Article;

namespace ERP.Entities.Results.Document
{
    public class DocumentItartEntityWithResult
    {
        public itart Itart { get; set; }
        public ArticuloKeyValueResult ArticuloKeyValueResult { get; set; }
    }
}
