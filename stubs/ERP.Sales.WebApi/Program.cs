// Stand-in for the sales and management web API of the mobile sales app (the real service is not
// part of this repository). Runs on the loopback address only: dotnet run -- http://127.0.0.1:5080
using ERP.Sales.WebApi;

var app = SalesWebApi.Create(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
app.Run();
