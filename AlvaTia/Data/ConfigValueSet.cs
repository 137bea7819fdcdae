/*
 * Abstract root for value groups that must report whether they are set; IsValueOptional starts
 * false.
 */
namespace AlvaTia.Data
{
    public abstract class ConfigValueSet
    {
        public bool IsValueOptional;

        public ConfigValueSet()
        {
            this.IsValueOptional = false;
        }

        public abstract bool IsValueSet();
    }
}
