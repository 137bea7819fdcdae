using Newtonsoft.Json;

namespace AlvaTia.Json
{
    public class ConfigDeserializerSettingsFactory
    {
        public static JsonSerializerSettings Create()
        {
            JsonSerializerSettings ret = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto
            };

            return (ret);
        }
    }
}
