// Stand-in for App42's callback interface (plug-in stand-in; see README).
using System;

namespace com.shephertz.app42.paas.sdk.csharp
{
    /// <summary>
    /// What App42's asynchronous calls report to: the response on success, else the exception.
    /// </summary>
    public interface App42CallBack
    {
        void OnSuccess(object response);

        void OnException(Exception ex);
    }
}
