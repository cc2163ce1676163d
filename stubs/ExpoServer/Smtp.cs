// Stands in for the SMTP server smtp.gmail.com:587: STARTTLS with a certificate from a CA made at
// start, AUTH LOGIN/PLAIN accepting any credentials; each message is saved as a .eml file.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

/// <summary>
/// A small SMTP server. The CA certificate goes to out/ca.pem as PEM, messages to out/mail/.
/// </summary>
public class SmtpServer
{
    public readonly string CaPath;
    readonly string mailDir;
    readonly X509Certificate2 cert;
    int count;

    #region Certificates
    public SmtpServer(string outDir)
    {
        mailDir = Directory.CreateDirectory(Path.Combine(outDir, "mail")).FullName;
        var now = DateTimeOffset.UtcNow;
        var caReq = new CertificateRequest("CN=ExpoServer stand-in CA", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
        caReq.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        caReq.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
        var ca = caReq.CreateSelfSigned(now.AddDays(-1), now.AddYears(1));

        var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var req = new CertificateRequest("CN=smtp.gmail.com", key, HashAlgorithmName.SHA256);
        var san = new SubjectAlternativeNameBuilder();
        san.AddDnsName("smtp.gmail.com");
        req.CertificateExtensions.Add(san.Build());
        req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        cert = req.Create(ca, now.AddDays(-1), now.AddDays(90), RandomNumberGenerator.GetBytes(8)).CopyWithPrivateKey(key);

        CaPath = Path.Combine(outDir, "ca.pem");
        File.WriteAllText(CaPath, ca.ExportCertificatePem() + "\n");
    }
    #endregion

    #region Protocol
    /// <summary>
    /// Listens at once (a busy port fails here), then serves each client in its own task.
    /// </summary>
    public Task Run(IPAddress address, int port)
    {
        var listener = new TcpListener(address, port);
        listener.Start();
        return Task.Run(async () =>
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        });
    }

    async Task Serve(TcpClient client)
    {
        using var _ = client;
        Stream s = client.GetStream();
        StreamReader r = new(s, Encoding.Latin1);
        Task Say(string text) => s.WriteAsync(Encoding.Latin1.GetBytes(text + "\r\n")).AsTask();
        string from = null;
        var to = new List<string>();
        try
        {
            await Say("220 smtp.gmail.com ESMTP ExpoServer stand-in");
            for (string line; (line = await r.ReadLineAsync()) != null;)
            {
                string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                string verb = a.Length == 0 ? "" : a[0].ToUpperInvariant();
                string mech = a.Length > 1 ? a[1].ToUpperInvariant() : "";
                if (verb == "EHLO")
                {
                    // AUTH is advertised here, and accepted below, before STARTTLS as well as
                    // after it, unlike smtp.gmail.com on port 587, which offers AUTH only once TLS
                    // is up and answers 530 to AUTH sent before STARTTLS.
                    await Say("250-smtp.gmail.com\r\n" + (s is SslStream ? "" : "250-STARTTLS\r\n") + "250-AUTH LOGIN PLAIN\r\n250 8BITMIME");
                }
                else if (verb == "STARTTLS" && s is not SslStream)
                {
                    await Say("220 2.0.0 Ready to start TLS");
                    var ssl = new SslStream(s);
                    // A client that checks the chain against its system roots rejects this
                    // certificate unless it trusts out/ca.pem, whereas smtp.gmail.com presents a
                    // chain to a public root.
                    await ssl.AuthenticateAsServerAsync(cert);
                    (s, r, from) = (ssl, new StreamReader(ssl, Encoding.Latin1), null);
                    to.Clear();
                }
                else if (verb == "AUTH" && (mech == "LOGIN" || mech == "PLAIN"))
                {
                    // LOGIN asks for user name (unless given) and password, PLAIN for its token. All pass.
                    if (a.Length < 3)
                    {
                        await Say(mech == "LOGIN" ? "334 VXNlcm5hbWU6" : "334 ");
                        await r.ReadLineAsync();
                    }
                    if (mech == "LOGIN")
                    {
                        await Say("334 UGFzc3dvcmQ6");
                        await r.ReadLineAsync();
                    }
                    await Say("235 2.7.0 Accepted");
                }
                else if (verb == "MAIL" || verb == "RSET")
                {
                    // MAIL is taken without any earlier AUTH, unlike smtp.gmail.com, which answers
                    // 530 until the client has authenticated.
                    from = verb == "MAIL" ? Address(line) : null;
                    to.Clear();
                    await Say("250 2.0.0 OK");
                }
                else if (verb == "RCPT" && from != null)
                {
                    to.Add(Address(line));
                    await Say("250 2.1.5 OK");
                }
                else if (verb == "DATA" && to.Count > 0)
                {
                    await Say("354 End data with <CR><LF>.<CR><LF>");
                    var body = new StringBuilder();
                    for (string l; (l = await r.ReadLineAsync()) != null && l != ".";)
                    {
                        body.Append(l.StartsWith('.') ? l[1..] : l).Append("\r\n");
                    }
                    string file = Path.Combine(mailDir, $"{DateTime.Now:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref count)}.eml");
                    File.WriteAllText(file, body.ToString(), Encoding.Latin1);
                    Console.WriteLine($"SMTP: message from <{from}> to <{string.Join(">, <", to)}>, {body.Length} bytes, saved as {file}");
                    from = null;
                    to.Clear();
                    await Say("250 2.0.0 OK message accepted");
                }
                else if (verb == "QUIT")
                {
                    await Say("221 2.0.0 Bye");
                    return;
                }
                else
                {
                    await Say(verb is "HELO" or "NOOP" ? "250 OK" : "503 5.5.1 Command not accepted here");
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("SMTP: connection ended: " + e.Message);
        }
    }

    /// <summary>
    /// The address of a MAIL FROM or RCPT TO line, without its angle brackets.
    /// </summary>
    static string Address(string line) => line[(line.IndexOf(':') + 1)..].Trim().Split(' ')[0].Trim('<', '>');
    #endregion
}
