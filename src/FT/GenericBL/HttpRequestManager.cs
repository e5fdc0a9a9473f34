/*
 * Returns the current request; outside a request HttpContext.Current is null, so this throws.
 */
using System.Web;

namespace FT.GenericBL
{
    public static class HttpRequestManager
    {
        public static HttpRequest HttpReqObj()
        {
            return HttpContext.Current.Request;
        }
    }
}
