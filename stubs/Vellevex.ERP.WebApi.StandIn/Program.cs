// Stand-in for the Vellevex ERP web API server (not part of this repository).
// dotnet run --project stubs/Vellevex.ERP.WebApi.StandIn -- --urls http://127.0.0.1:5080
var app = Vellevex.ERP.WebApi.StandIn.StandInServer.Build(args);
app.Run();
