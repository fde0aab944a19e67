using Comfort.Net.Dispatching;
using UnityEngine;

namespace Comfort.Net
{
    /// <summary>
    /// Представляет фабрику для создания экземпляров Comfort.Net.IHttpClient.
    /// </summary>
    public static class HttpClientFactory
    {
    }
}
