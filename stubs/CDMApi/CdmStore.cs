// Stand-in for the CDM hub (see CdmHub.cs): the hub's own store of accounts and documents.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace CDMApi;

/// <summary>
/// The accounts that may log in, and the documents of each collection (boms, orders,
/// productTransactions, customers...) under their "_id". A document sent with an ERP id keeps one
/// "_id" for that id, so sending it again replaces it.
/// </summary>
public class CdmStore
{
    private readonly ConcurrentDictionary<string, (string Password, string CompanyCode)> _accounts = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, JsonObject>> _collections = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, string> _idsByErpId = new();

    public void AddAccount(string username, string password, string companyCode) =>
        _accounts[username] = (password, companyCode);

    public bool IsAccount(string username, string password, string companyCode) =>
        username != null
        && _accounts.TryGetValue(username, out var account)
        && account.Password == password
        && string.Equals(account.CompanyCode, companyCode, StringComparison.OrdinalIgnoreCase);

    public IReadOnlyCollection<JsonObject> All(string collection) => Collection(collection).Values.ToList();

    public JsonObject Find(string collection, string id) =>
        Collection(collection).TryGetValue(id, out var document) ? document : null;

    /// <summary>Keeps the document; one with no "_id" gets a new one.</summary>
    public JsonObject Put(string collection, JsonObject document, int? erpId = null)
    {
        string id = erpId.HasValue
            ? _idsByErpId.GetOrAdd($"{collection.ToLowerInvariant()}/{erpId}", _ => NewId())
            : document["_id"]?.GetValue<string>() is { Length: > 0 } given ? given : NewId();
        document["_id"] = id;
        Collection(collection)[id] = document;
        return document;
    }

    public bool Remove(string collection, string id) => Collection(collection).TryRemove(id, out _);

    private ConcurrentDictionary<string, JsonObject> Collection(string name) =>
        _collections.GetOrAdd(name, _ => new ConcurrentDictionary<string, JsonObject>());

    private static string NewId() => Guid.NewGuid().ToString("N")[..24];
}
