/*
 * A configuration node that holds an ordered list of child items. Copying and the set check both
 * walk that list, calling each child's own override, so nested categories recurse down the tree.
 */
using System.Collections.Generic;

namespace AlvaTia.Data
{
    public class ConfigCategory : ConfigItem
    {
        //fields
        private List<ConfigItem> _ItemList;

        //public
        #region Public Properties

        public List<ConfigItem> ItemList
        {
            get { return _ItemList; }
            set { _ItemList = value; }
        }

        #endregion Public Properties

        //constructor
        #region Constructor

        public ConfigCategory(int AddedVersion)
            : base(AddedVersion)
        {
            // The list starts empty, so the loops below never run on null unless ItemList is
            // replaced with null.
            _ItemList = new List<ConfigItem>();
        }

        #endregion Constructor

        //public
        #region Public Methods

        public override ConfigItem CreateCopy()
        {
            ConfigCategory ret = new ConfigCategory(0);

            ret.Description = this.Description;

            // Each child makes its own copy, so the new category shares no child objects with this
            // one.
            foreach (var item in this._ItemList)
            {
                var newItem = item.CreateCopy();
                ret.ItemList.Add(newItem);
            }

            return ret;
        }

        public override bool IsValueSet()
        {
            // Stops at the first unset child; an empty category counts as set.
            foreach (var item in this._ItemList)
            {
                if (!item.IsValueSet())
                {
                    return (false);
                }
            }

            return true;
        }

        #endregion Public Methods
    }
}
