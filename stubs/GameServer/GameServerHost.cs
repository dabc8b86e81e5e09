// Stand-in of the game server: the host. Listens on 127.0.0.1 only: HTTP (9000), HTTPS (8443, self-signed certificate
// made at start) and the game WebSocket (ws://127.0.0.1:9000/websocket). Start with `dotnet run --project stubs/GameServer`
// or in-process with GameServerHost.StartAsync(). Settings (configuration or environment, e.g. GameServer__BetSeconds=3):
// GameServer:Host (a loopback address, 127.0.0.1 by default), GameServer:HttpPort, GameServer:HttpsPort, GameServer:BetSeconds, GameServer:ShuffleSeconds.
using System;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class GameServerHost
	{
		static WebApplication app;
		static readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);

		public static async Task StartAsync(params string[] args)
		{
			await gate.WaitAsync();
			try
			{
				if (app != null)
				{
					return;
				}
				var builder = WebApplication.CreateBuilder(args ?? new string[0]);
				builder.Logging.SetMinimumLevel(LogLevel.Warning);
				IConfiguration config = builder.Configuration;
				int httpPort = config.GetValue("GameServer:HttpPort", 9000);
				int httpsPort = config.GetValue("GameServer:HttpsPort", 8443);
				State.BetSeconds = config.GetValue("GameServer:BetSeconds", State.BetSeconds);
				State.ShuffleSeconds = config.GetValue("GameServer:ShuffleSeconds", State.ShuffleSeconds);
				IPAddress host = IPAddress.Parse(config.GetValue("GameServer:Host", "127.0.0.1"));
				State.HttpUrl = "http://" + host + ":" + httpPort;
				State.HttpsUrl = "https://" + host + ":" + httpsPort;
				State.WsUrl = "ws://" + host + ":" + httpPort + "/websocket";
				X509Certificate2 cert = MakeCertificate();
				builder.WebHost.ConfigureKestrel(k =>
				{
					k.Listen(host, httpPort);
					k.Listen(host, httpsPort, o => o.UseHttps(cert));
				});
				WebApplication made = builder.Build();
				made.UseWebSockets();
				made.Use(async (ctx, next) =>
				{
					if (ctx.WebSockets.IsWebSocketRequest)
					{
						await GameSocket.Serve(ctx);
					}
					else
					{
						await next();
					}
				});
				HttpApi.Map(made);
				await made.StartAsync();
				app = made;
			}
			finally
			{
				gate.Release();
			}
		}

		public static async Task StopAsync()
		{
			await gate.WaitAsync();
			try
			{
				if (app != null)
				{
					await app.StopAsync();
					await app.DisposeAsync();
					app = null;
				}
			}
			finally
			{
				gate.Release();
			}
		}

		// ends on Ctrl+C or SIGTERM
		public static Task WaitForShutdownAsync()
		{
			return app == null ? Task.CompletedTask : app.WaitForShutdownAsync();
		}

		static X509Certificate2 MakeCertificate()
		{
			using (RSA rsa = RSA.Create(2048))
			{
				var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				var san = new SubjectAlternativeNameBuilder();
				san.AddIpAddress(IPAddress.Loopback);
				san.AddDnsName("localhost");
				request.CertificateExtensions.Add(san.Build());
				using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)))
				{
					return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
				}
			}
		}
	}

	public static class Program
	{
		public static async Task Main(string[] args)
		{
			await GameServerHost.StartAsync(args);
			Console.WriteLine("Game server stand-in: " + State.HttpUrl + ", " + State.HttpsUrl + ", socket " + State.WsUrl + ". Ctrl+C stops.");
			await GameServerHost.WaitForShutdownAsync();
			await GameServerHost.StopAsync();
		}
	}
}
