/*
 * Locale text lookup, plus formatting with a params argument list.
 */
namespace QuaneLio.Common.Localization {
    
    public interface ILocaleHelper {
        string GetText(string str);
        string Format(string fmt, params object[] args);
    }

}
