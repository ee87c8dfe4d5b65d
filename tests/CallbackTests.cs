// The tests' part: App42's push callback, called as the App42 SDK calls it.
using System;
using com.shephertz.app42.paas.sdk.csharp;
using Xunit;

public class CallbackTests
{
    [Fact]
    public void EachCallOverwritesTheResponseWithItsText()
    {
        TestHost.Reset();
        App42CallBack callback = new Callback();

        callback.OnSuccess(new Uri("http://localhost/push/B"));
        Assert.Equal("http://localhost/push/B", Callback.response);

        var error = new InvalidOperationException("no device token");
        callback.OnException(error);
        Assert.Equal(error.ToString(), Callback.response);
        Assert.Contains(TestHost.Logs, l => l == "[Log] EDITEOR---" + error);
    }
}
