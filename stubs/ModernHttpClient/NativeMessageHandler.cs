// Stand-in for ModernHttpClient's NativeMessageHandler (not served on NuGet): it hands every
// request on to the framework's own HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
