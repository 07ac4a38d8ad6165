/*
 * Extensions the whole client calls: null-safe delegate calls (TryCall and its alias CallIfNotNull),
 * WWWForm.Add for any value, and JsonData.ToObject<T> (also JsonDataStaticExtension.ToObject<T>(json))
 * mapping through LitJson.
 */
using System;
using LitJson;
using UnityEngine;

public static class ActionExtension
{
    public static void TryCall(this Action action) { if (action != null) action(); }
    public static void TryCall<T>(this Action<T> action, T arg) { if (action != null) action(arg); }
    public static void TryCall<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2) { if (action != null) action(arg1, arg2); }
    public static void CallIfNotNull(this Action action) { action.TryCall(); }
    public static void CallIfNotNull<T>(this Action<T> action, T arg) { action.TryCall(arg); }
    public static void CallIfNotNull<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2) { action.TryCall(arg1, arg2); }
}

public static class WWWFormExtension
{
    public static WWWForm Add(this WWWForm form, string key, object value)
    {
        form.AddField(key, Convert.ToString(value));
        return form;
    }
}

public static class JsonDataStaticExtension
{
    public static T ToObject<T>(this JsonData json)
    {
        return JsonMapper.ToObject<T>(json.ToJson());
    }
}
