using System;
using System.Net.Http;
using System.Threading;

namespace Alnotor.Infrastructure
{
  /// <summary>Клиент сервера базы (простые HTTP GET).</summary>
  public class ManagerService
  {
    /// <summary>
    /// The infinite client timeout lets long downloads run, so each caller sets its own limit with
    /// a token.
    /// </summary>
    internal static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

    private string _root;

    public string AddressPort { get; private set; }
    /// <summary>
    /// Milliseconds per GetText call; the default 10000 is 10 seconds.
    /// </summary>
    public int Timeout { get; set; } = 10000;

    /// <summary>url: http://host:port/&lt;id базы&gt;</summary>
    public static ManagerService GetService(string url)
    {
      var uri = new Uri(url);
      return new ManagerService { _root = uri.GetLeftPart(UriPartial.Authority), AddressPort = uri.Authority };
    }

    public string GetServerAppInstanceById(string id)
    {
      return GetText(id + "/app.xml");
    }

    /// <summary>GET пути на сервере; при ошибке исключение.</summary>
    public string GetText(string path)
    {
      using (var cts = new CancellationTokenSource(Timeout))
      using (var response = Client.GetAsync(_root + "/" + path, cts.Token).GetAwaiter().GetResult())
        return response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().GetAwaiter().GetResult();
    }
  }
}
