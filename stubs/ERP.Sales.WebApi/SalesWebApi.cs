// Stand-in for the sales and management web API of the mobile sales app (the real service is not
// part of this repository). It serves the routes the app calls from its own SalesStore: what was
// put in under /store/{table} comes out of the app's Get routes; posted documents, their approvals
// (the approval service's route) and balance confirmations are kept.
// Every api/ call must carry the device's licence header (UsuarioID), as the app sends it.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Features;

namespace ERP.Sales.WebApi;

public static class SalesWebApi
{
    public const string UserLicenceIDHeaderName = "UsuarioID";

    /// <summary>Query parameters that steer a download rather than filter its rows.</summary>
    private static readonly string[] ControlParameters = { "obtenerdatosiniciales", "ultima_version_sincro", "codpda", "fechasaldo", "articulos", "bodegas", "cuentas", "terceros" };

    /// <summary>Builds the server on a loopback address; a port 0 takes a free port.</summary>
    public static WebApplication Create(string url, SalesStore store = null)
    {
        if (!new Uri(url).IsLoopback)
            throw new ArgumentException("The stand-in only listens on the loopback address.", nameof(url));

        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        builder.Services.AddSingleton(store ?? new SalesStore());
        var app = builder.Build();
        store = app.Services.GetRequiredService<SalesStore>();

        app.Use(async (context, next) =>
        {
            if (context.Request.Path.StartsWithSegments("/api")
                && !int.TryParse(context.Request.Headers[UserLicenceIDHeaderName], out _))
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }
            await next();
        });

        // The store, for whoever runs the server: rows put here come out of the app's routes.
        app.MapGet("/store/{table}", (string table) => Results.Json(store.Get(table)));
        // ?key=articuloID,bodegaID names the fields that identify a row (default: id, else codigo).
        app.MapPut("/store/{table}", async (string table, string key, HttpRequest request) =>
        {
            var body = await JsonNode.ParseAsync(request.Body);
            var rows = body is JsonArray array ? array.OfType<JsonObject>().ToList() : new List<JsonObject> { body.AsObject() };
            return Results.Json(store.Put(table, rows.Select(r => (JsonObject)r.DeepClone()), key?.Split(',')));
        });

        app.MapGet("/api/MobileSales/GetVersionSyncActual", () => Results.Json(store.Version));
        // The device confirms it has received its balances; the server keeps each confirmation.
        foreach (var table in new[] { "saldosart", "saldosCXC" })
        {
            app.MapGet("/api/MobileSales/GetConfirmar_sync_" + table, (string codpda) =>
            {
                store.Put("confirmacionsync", new[] { new JsonObject { ["id"] = table + "|" + codpda, ["tabla"] = table, ["codpda"] = codpda, ["version"] = store.TableVersion(table) } });
                return Results.Json(true);
            });
        }

        // The device sends its table versions; the answer names the tables changed since then,
        // each with the version the device downloads its changes from.
        app.MapPost("/api/MobileSales/GetNotificationChangeTables", async (HttpRequest request) =>
        {
            var deviceTables = (await JsonNode.ParseAsync(request.Body))?.AsArray() ?? new JsonArray();
            var changed = new JsonArray();
            foreach (JsonObject table in deviceTables.OfType<JsonObject>())
            {
                string name = SalesStore.Text(table, "nombre");
                long.TryParse(SalesStore.Text(table, "version"), out long version);
                if (name != null && store.TableVersion(name) > version)
                    changed.Add(table.DeepClone());
            }
            return Results.Json(changed);
        });

        app.MapGet("/api/MobileSales/GetEmpresa", (int empresaID) =>
        {
            var empresas = store.Get("empresa");
            return Results.Json(empresas.FirstOrDefault(e => SalesStore.Text(e, "id") == empresaID.ToString()));
        });

        app.MapGet("/api/MobileSales/GetPda", (string codpda) =>
            Results.Json(store.Get("pda").Where(p => SalesStore.Text(p, "codigo") == codpda).ToList()));

        // The seller's visits scheduled from fechaInicio to the end of fechaFin (dates as yyyy/MM/dd).
        app.MapGet("/api/MobileSales/GetRutavenProgramacionDia", (string vendedorID, string fechaInicio, string fechaFin) =>
        {
            var from = DateTime.Parse(fechaInicio, CultureInfo.InvariantCulture).Date;
            var to = DateTime.Parse(fechaFin, CultureInfo.InvariantCulture).Date.AddDays(1);
            return Results.Json(store.Get("rutavenprogramaciondia").Where(r =>
                SalesStore.Text(r, "vendedorID") == vendedorID
                && DateTime.TryParse(SalesStore.Text(r, "fechaInicio"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var start)
                && start >= from && start < to).ToList());
        });

        // A posted document as the app reads it back: under the server's id, with the customer as
        // clienteID and the names and class the server's tables give.
        app.MapGet("/api/MobileSales/GetSalesOrderDTOById", (int id) =>
        {
            var doc = store.Get("documento").FirstOrDefault(d => SalesStore.Text(d, "idservidor") == id.ToString());
            if (doc == null)
                return Results.NotFound();
            string Name(string table, string keyField, string key, string field) =>
                store.Get(table).Where(r => SalesStore.Text(r, keyField) == key).Select(r => SalesStore.Text(r, field)).FirstOrDefault();
            doc["id"] = id;
            doc["clienteID"] = SalesStore.Text(doc, "terceroID1");
            doc["nomcliente"] = Name("tercero", "id", SalesStore.Text(doc, "terceroID1"), "nombrecompleto");
            doc["clasedoc"] = Name("tipodoc", "codigo", SalesStore.Text(doc, "tipo"), "clasedoc");
            foreach (var it in (doc["itarts"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                it["nomarticulo"] = Name("articulo", "codigo", SalesStore.Text(it, "articuloID"), "detalle");
            foreach (var it in (doc["itfpagos"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                it["nomfpago"] = Name("fpago", "codigo", SalesStore.Text(it, "fpagoID"), "detalle");
            return Results.Json(doc);
        });

        // Goods separation: the posted documents of the given server ids are approved and the
        // approvals kept; an id the server does not hold is refused.
        app.MapPost("/api/SalesApproval/UserIdExecuteApproval/{usuarioID}", async (string usuarioID, HttpRequest request) =>
        {
            var ids = ((await JsonNode.ParseAsync(request.Body)) as JsonArray ?? new JsonArray()).Select(n => n?.ToString()).ToList();
            var kept = store.Get("documento");
            if (ids.Count == 0 || ids.Any(i => !kept.Any(d => SalesStore.Text(d, "idservidor") == i)))
                return Results.NotFound();
            store.Put("aprobacion", ids.Select(i => new JsonObject { ["id"] = i, ["usuarioID"] = usuarioID }));
            return Results.Ok();
        });

        app.MapGet("/api/MobileSalesCommon/GetProductBalance", (string articleID, string warehouseID) =>
            Results.Json(store.Get("saldosart")
                .Where(s => SalesStore.Text(s, "articuloID") == articleID && SalesStore.Text(s, "bodegaID") == warehouseID)
                .Sum(s => decimal.TryParse(SalesStore.Text(s, "cantidad"), NumberStyles.Any, CultureInfo.InvariantCulture, out var c) ? c : 0)));

        // Documents sent by the device are kept; a repeated type and number is refused the way
        // the app reads it, by the reason phrase.
        foreach (var route in new[] { "/api/MobileSales/PostSaveDocument", "/api/MobileSales/SaveDocumentV2", "/api/MobileSales/SaveDocumentV3", "/api/MobileSales/SaveDocumentV4", "/api/Documentos/ImportPedidos" })
        {
            app.MapPost(route, async (HttpContext context) =>
            {
                var document = (await JsonNode.ParseAsync(context.Request.Body))?.AsObject();
                if (document == null)
                    return Results.BadRequest("Sin documento");
                int? id = store.AddDocument(document);
                if (id == null)
                {
                    context.Features.Get<IHttpResponseFeature>().ReasonPhrase = "ERP.Core.Mobile.Exceptions.ConsecutiveRepeatException";
                    return Results.Text($"El documento {SalesStore.Text(document, "tipo")}-{SalesStore.Text(document, "numero")} ya existe en el servidor", statusCode: StatusCodes.Status409Conflict);
                }
                return Results.Text(id.ToString());
            });
        }

        // Cash receipts are confirmed when the server holds them.
        app.MapPost("/api/MobileSales/GetConfirmedAndPostedCashReceipt", async (HttpRequest request) =>
        {
            var docs = (await JsonNode.ParseAsync(request.Body))?.AsArray() ?? new JsonArray();
            var kept = store.Get("documento");
            foreach (JsonObject doc in docs.OfType<JsonObject>())
                doc["revisado"] = kept.Any(d => SalesStore.Text(d, "tipo") == SalesStore.Text(doc, "tipo") && SalesStore.Text(d, "numero") == SalesStore.Text(doc, "numero"));
            return Results.Json(docs);
        });

        app.MapPost("/api/MobileSales/PostFollowRoute", async (HttpRequest request) =>
        {
            var points = (await JsonNode.ParseAsync(request.Body))?.AsArray() ?? new JsonArray();
            store.Put("seguimientoruta", points.OfType<JsonObject>().Select(p => { var copy = (JsonObject)p.DeepClone(); copy.Remove("id"); return copy; }));
            return Results.Ok();
        });

        app.MapPost("/api/MobileSales/PostCustomerGeocoordinates", (string terceroID, string geocoordenadas) =>
        {
            var tercero = store.Get("tercero").FirstOrDefault(t => SalesStore.Text(t, "id") == terceroID);
            if (tercero == null)
                return Results.NotFound();
            tercero["geocoordenadas"] = geocoordenadas;
            store.Put("tercero", new[] { tercero });
            return Results.Ok();
        });

        // Every other download: Get{Table}[V2] from the store, all rows or only those changed
        // after ultima_version_sincro, narrowed by any query parameter naming a field of the rows.
        app.MapGet("/api/{controller}/{action}", (string controller, string action, HttpRequest request) =>
        {
            if (!action.StartsWith("Get", StringComparison.OrdinalIgnoreCase))
                return Results.NotFound();
            string table = TableName(action.Substring(3));
            bool all = !bool.TryParse(request.Query["obtenerdatosiniciales"], out bool initial) || initial;
            long? after = !all && long.TryParse(request.Query["ultima_version_sincro"], out long v) ? v : null;
            var rows = store.Get(table, all ? null : after ?? 0);
            foreach (var filter in request.Query.Where(q => !ControlParameters.Contains(q.Key, StringComparer.OrdinalIgnoreCase) && !string.IsNullOrEmpty(q.Value)))
            {
                rows = rows.Where(r => !r.Any(p => string.Equals(p.Key, filter.Key, StringComparison.OrdinalIgnoreCase))
                                       || SalesStore.Text(r, filter.Key) == filter.Value.ToString()).ToList();
            }
            return Results.Json(rows);
        });

        return app;
    }

    /// <summary>GetFpagoV2 reads fpago, GetSaldoscxc2 saldoscxc, GetTercero tercero.</summary>
    private static string TableName(string name)
    {
        name = name.ToLowerInvariant();
        if (name.EndsWith("v2")) name = name[..^2];
        if (name == "saldoscxc2") name = "saldoscxc";
        return name;
    }
}
