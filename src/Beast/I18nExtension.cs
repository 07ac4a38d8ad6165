/*
 * Text of a key: the texts come from Resources/i18n.json (key -> text), read once; args are
 * formatted into the text when given. A key with no text shows as the key itself.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Beast
{
    public static class I18nExtension
    {
        static Dictionary<string, string> texts;

        public static string i18n(this string key, params object[] args)
        {
            if (texts == null)
                texts = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("i18n").text);
            string text;
            if (key == null || !texts.TryGetValue(key, out text))
                return key;
            return args.Length > 0 ? string.Format(text, args) : text;
        }
    }
}
