/*
 * A row of the AppData table holding a KeyName and two string values. Value2 starts as an empty
 * string because its column is mapped not-null; KeyName and Value1 must be set before saving.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    [Serializable]
    public class AppData : GenericEntity
    {
        public AppData()
        {
            SetDefaults();
        }

        public AppData(string keyName)
        {
            SetDefaults();

            this.KeyName = keyName;
        }

        public virtual string KeyName { get; set; }
        public virtual string Value1 { get; set; }
        public virtual string Value2 { get; set; }

        private void SetDefaults()
        {
            this.Value2 = "";
        }
    }
}
