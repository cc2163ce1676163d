// Stands in for the exhibition's web service (www.expo-portal.example), its two file hosts
// (www.expo-files.example, www.ecard-host.example) and its SMTP server (smtp.gmail.com:587).
using System.Net;

#region Startup
var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var cfg = builder.Configuration;
string addr = cfg["EXPO_ADDR"] ?? "127.0.0.9";
int httpPort = int.Parse(cfg["EXPO_HTTP"] ?? "80");
int smtpPort = int.Parse(cfg["EXPO_SMTP"] ?? "587");
string root = Root();
string outDir = Path.GetFullPath(cfg["EXPO_OUT"] ?? Path.Combine(root, "out"));
builder.WebHost.UseUrls($"http://{addr}:{httpPort}");

var store = Store.Load(Path.Combine(root, "seed.json"));
var smtp = new SmtpServer(outDir);
var app = builder.Build();
#endregion

#region File hosts
// Requests for the file hosts are answered from files under this folder, 404 when absent.
app.Use(async (c, next) =>
{
    string host = c.Request.Host.Host.ToLowerInvariant();
    if (host != "www.expo-files.example" && host != "www.ecard-host.example")
    {
        await next();
        return;
    }
    string file = Path.GetFullPath(Path.Combine(root, c.Request.Path.Value.TrimStart('/')));
    if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
    {
        c.Response.ContentType = file.EndsWith(".pdf") ? "application/pdf" : "application/octet-stream";
        await c.Response.SendFileAsync(file);
    }
    else
    {
        c.Response.StatusCode = 404;
    }
});
#endregion

#region Web service
app.Map("/api/users", (HttpContext c) => store.Answer("users", c.Request.Query));
app.Map("/api/ExhibitinServices/{name}", (string name, HttpContext c) => store.Answer(name, c.Request.Query));
#endregion

_ = smtp.Run(IPAddress.Parse(addr), smtpPort);
Console.WriteLine($"ExpoServer: HTTP on {addr}:{httpPort}, SMTP on {addr}:{smtpPort}, CA in {smtp.CaPath}");
app.Run();

/// <summary>
/// The project folder (seed, sample files, out/) found upwards from the build output, else the output.
/// </summary>
static string Root()
{
    for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
    {
        if (File.Exists(Path.Combine(d.FullName, "ExpoServer.csproj"))) return d.FullName;
    }
    return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
}
