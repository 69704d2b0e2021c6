namespace ERP.Database
{
    /// <summary>
    /// Kind of a purchase request (PurchaseRequest.Type, PurchaseRequestClosingCode.Type): goods to
    /// buy from a supplier, or material to consume in production.
    /// </summary>
    public enum PurchaseRequestType
    {
        Request,
        Consumption,

        // The same kinds under the names the purchasing screens use.
        PurchaseRequest = Request,
        Purchase = Request,
        Product = Request,
        BuyBasicInput = Request,
        LogisticCases = Request,
        ConsumeRequest = Consumption,
        Consume = Consumption,
        Production = Consumption
    }
}
