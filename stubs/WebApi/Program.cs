// Stand-in for the product's web API and its sign-in server, bound with --urls http://127.0.0.1:PORT.
using WebApi.Stub;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

app.MapSignIn();
app.MapApi();
app.MapAppRoutes();

app.Run();
