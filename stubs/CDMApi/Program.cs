// Stand-in for the CDM hub of the tray-assembly exchange (the real hub is a partner's service,
// not part of this repository). Runs on the loopback address only:
// dotnet run -- http://127.0.0.1:5090
using CDMApi;

var app = CdmHub.Create(args.Length > 0 ? args[0] : "http://127.0.0.1:5090");
app.Run();
