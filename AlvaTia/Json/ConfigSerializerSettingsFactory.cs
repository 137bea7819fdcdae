/*
 * Builds Json.NET settings that write type names whenever a value's runtime type differs from its
 * declared type, so subclasses deserialize as themselves.
 */
using Newtonsoft.Json;

namespace AlvaTia.Json
{
    public class ConfigSerializerSettingsFactory
    {
        public static JsonSerializerSettings Create()
        {
            return new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
        }
    }
}
