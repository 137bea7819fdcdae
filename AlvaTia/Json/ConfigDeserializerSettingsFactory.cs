/*
 * Builds Json.NET settings that write and read type names only when the declared type differs from
 * the object's actual type.
 */
using Newtonsoft.Json;

namespace AlvaTia.Json
{
    public class ConfigDeserializerSettingsFactory
    {
        public static JsonSerializerSettings Create()
        {
            return new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto
            };
        }
    }
}
