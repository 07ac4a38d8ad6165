/*
 * Fluent callback registration. Each Success or Error overload returns an ICallbackOnceRegister,
 * so calls chain, and the variants with parameters receive JsonData or an HTTPRequest.
 */
using LitJson;
using BestHTTP;
using System;

namespace Beast.Common
{
    public interface ICallbackOnceRegister
    {
        ICallbackOnceRegister Success(Action<JsonData> callback);

        ICallbackOnceRegister Success(Action callback);

        ICallbackOnceRegister Error(Action<HTTPRequest> callback);

        ICallbackOnceRegister Error(Action callback);
    }
}
