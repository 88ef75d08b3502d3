/*
 * Entity with a Code, a Name, a Unit and two prices. Both constructors apply the defaults of an
 * empty name, zero prices and UnitId 1, and the string constructor also sets Code.
 */
using System;

namespace Inventories.DataAccess.Entities
{
    [Serializable]
    public class Product : GenericEntity
    {
        public Product()
        {
            setDefaults();
        }
        public Product(string code)
        {
            
            setDefaults();

            this.Code = code;
        }
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }

        /// <summary>
        /// The mapping marks UnitId read-only, so this value is only what was loaded or defaulted;
        /// the column itself is written from the Unit reference.
        /// </summary>
        public virtual int UnitId { get; set; }

        public virtual double UnitPrice { get; set; }
        public virtual double UnitPrice2 { get; set; }

        public virtual Unit Unit { get; set; }

        private void setDefaults()
        {
            this.Name = "";
            this.UnitId = 1;
            this.UnitPrice = 0;
            this.UnitPrice2 = 0;
        }
    }
}
