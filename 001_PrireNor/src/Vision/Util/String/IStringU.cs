/*
 * Wraps the string Contains and Replace methods behind IStringUtil, with a singleton default
 * implementation.
 */
using Prirenor.Injection.Attributes;

namespace Vision.Util.String
{
    public interface IStringUtil
    {
        bool Contains(string @string, string value);

        string Replace(string @string, string oldValue, string newValue);
    }

    [DefaultInterfaceImplementation(LifetimeScope = Prirenor.Injection.Attributes.LifetimeScopeType.Singleton)]
    class StringUtil : IStringUtil
    {
        public bool Contains(string @string, string value)
        {
            return @string.Contains(value);
        }

        /// <summary>
        /// An empty oldValue throws, and a null newValue deletes each match.
        /// </summary>
        public string Replace(string @string, string oldValue, string newValue)
        {
            return @string.Replace(oldValue, newValue);
        }
    }
}
