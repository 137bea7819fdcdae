/*
 * Pairs a string id with an untyped value, which starts null.
 */
namespace PelraRio
{
    public class WebConfigItem
    {
        public string Id { get; set; }
        public object Value { get; set; }

        public WebConfigItem()
        {
            this.Id = string.Empty;
            this.Value = null;
        }
    }
}
