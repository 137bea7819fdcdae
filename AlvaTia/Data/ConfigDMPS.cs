/*
 * A program configuration entry whose only difference from ConfigProgram is its type.
 */
using AlvaTia.CrestronToolBoxUtil;

namespace AlvaTia.Data
{
    public class ConfigDMPS : ConfigProgram
    {
        public ConfigDMPS(int AddedVersion)
            : base(AddedVersion)
        {
        }
    }
}
