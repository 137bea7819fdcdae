/*
 * A yes/no configuration entry that keeps a nullable current value beside a default and the
 * display texts for true and false. Value stays null until something assigns it, and IsValueSet
 * reports exactly that. CreateCopy rebuilds the entry from its description, default and texts.
 */
namespace AlvaTia.Data
{
    public class ConfigBooleanItem : ConfigItem
    {
        //fields
        private string _falseText;
        private string _trueText;
        private bool _defaultValue;
        /// <summary>
        /// Null means no value chosen yet; this is separate from DefaultValue.
        /// </summary>
        private bool? _value;

        //public
        #region Public Properties

        public string TrueText { get => _trueText; set => _trueText = value; }

        public string FalseText { get => _falseText; set => _falseText = value; }

        public bool DefaultValue { get => _defaultValue; set => _defaultValue = value; }

        public bool? Value { get => _value; set => _value = value; }

        #endregion Public Properties

        //constructor
        #region Constructor

        public ConfigBooleanItem(int AddedVersion)
            : base(AddedVersion)
        {
            // Display texts start as the framework's own boolean strings until replaced.
            this.TrueText = bool.TrueString;
            this.FalseText = bool.FalseString;
            this.DefaultValue = false;
        }

        #endregion Constructor

        //public
        #region Public Methods

        public override ConfigItem CreateCopy()
        {
            // The copy is built with 0 as AddedVersion and leaves Value null, so it reports unset.
            ConfigBooleanItem ret = new ConfigBooleanItem(0);

            ret.Description = this.Description;
            ret.DefaultValue = this.DefaultValue;
            ret.FalseText = this.FalseText;
            ret.TrueText = this.TrueText;

            return ret;
        }

        public override bool IsValueSet()
        {
            // Only the nullable Value counts here; DefaultValue being false does not make the item
            // set.
            return (this.Value != null);
        }

        #endregion Public Methods
    }
}
