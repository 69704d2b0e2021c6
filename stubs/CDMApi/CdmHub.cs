// Stand-in for the CDM hub of the tray-assembly exchange (the real hub is a partner's service,
// not part of this repository). It serves the routes DynaConnect.CDM calls from its own CdmStore:
// a login for the stored accounts, then documents that are kept, listed with filters, read and
// deleted. Listens on the loopback address only.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace CDMApi;

public static class CdmHub
{
    /// <summary>Builds the hub on a loopback address; a port 0 takes a free port.</summary>
    public static WebApplication Create(string url, CdmStore store = null)
    {
        if (!new Uri(url).IsLoopback)
            throw new ArgumentException("The stand-in only listens on the loopback address.", nameof(url));

        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        builder.Services.AddSingleton(store ?? new CdmStore());
        var app = builder.Build();
        store = app.Services.GetRequiredService<CdmStore>();
        var sessions = new ConcurrentDictionary<string, string>();

        // Everything but the login needs the token the login gave.
        app.Use(async (context, next) =>
        {
            if (context.Request.Path.StartsWithSegments("/api") && !context.Request.Path.StartsWithSegments("/api/authentication"))
            {
                string authorization = context.Request.Headers.Authorization.ToString();
                if (!authorization.StartsWith("Bearer ") || !sessions.ContainsKey(authorization["Bearer ".Length..]))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
            }
            await next();
        });

        app.MapPost("/api/authentication", (JsonObject login) =>
        {
            string username = login["username"]?.GetValue<string>();
            string companyCode = login["companyCode"]?.GetValue<string>();
            if (!store.IsAccount(username, login["password"]?.GetValue<string>(), companyCode))
                return Results.Unauthorized();

            string token = Guid.NewGuid().ToString("N");
            sessions[token] = username;
            return Results.Json(new { token, username, companyCode });
        });

        // Create many: the documents come back as kept.
        app.MapPost("/api/{collection}", (string collection, JsonArray documents) =>
            Results.Json(new JsonArray(documents.OfType<JsonObject>().Select(x => (JsonNode)store.Put(collection, (JsonObject)x.DeepClone())).ToArray())));

        // Create or replace the document of an ERP record.
        app.MapPost("/api/{collection}/{erpId:int}", (string collection, int erpId, JsonObject document) =>
            Results.Json(store.Put(collection, document, erpId)));

        app.MapGet("/api/{collection}/{id}", (string collection, string id) =>
            store.Find(collection, id) is { } document ? Results.Json(document) : Results.NotFound());

        app.MapDelete("/api/{collection}/{id}", (string collection, string id) =>
            store.Remove(collection, id) ? Results.Ok() : Results.NotFound());

        // A list: every filtered field must match; several values of one field (repeated, or
        // comma-separated) ask for any of them.
        app.MapGet("/api/{collection}", (string collection, HttpRequest request) =>
        {
            var filters = request.Query.ToDictionary(
                x => x.Key,
                x => x.Value.SelectMany(v => (v ?? string.Empty).Split(',')).Select(v => v.Trim()).ToList());
            var documents = store.All(collection).Where(document => filters.All(filter => Matches(document, filter.Key, filter.Value)));
            return Results.Json(new JsonArray(documents.Select(x => x.DeepClone()).ToArray()));
        });

        return app;
    }

    private static bool Matches(JsonObject document, string field, List<string> values)
    {
        JsonNode node = document.FirstOrDefault(x => string.Equals(x.Key, field, StringComparison.OrdinalIgnoreCase)).Value;
        if (node is not JsonValue value)
            return false;
        string text = value.ToString();
        return values.Any(x => string.Equals(x, text, StringComparison.OrdinalIgnoreCase));
    }
}
