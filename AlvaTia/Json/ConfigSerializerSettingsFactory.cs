using Newtonsoft.Json;

namespace AlvaTia.Json
{
    public class ConfigSerializerSettingsFactory
    {
        public static JsonSerializerSettings Create()
        {
            JsonSerializerSettings jsonConfigSerializerSettings;

            jsonConfigSerializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            return jsonConfigSerializerSettings;
        }
    }
}
