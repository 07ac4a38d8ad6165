/*
 * A Text for translated strings: callers set its text to a string they have already passed through
 * i18n(), or to a plain one, and it shows it as it is.
 */
using UnityEngine.UI;

namespace Beast.i18n
{
    public class LocaleText : Text
    {
    }
}
