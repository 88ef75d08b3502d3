/*
 * Entity with a Guid, an int, many string fields, two dates, a RowVersion byte array and a list of
 * LicenceEntity rows. All members are virtual so NHibernate can proxy them for lazy loading. Its
 * mapping makes Guid unique and not null and cascades every operation to the items in Licencje.
 * Each LicenceEntity points back to its owner through its Kontrahent reference.
 */
using System;
using System.Collections.Generic;

namespace Inventories.DataAccess.Entities
{
    public class KontrahentEntity : GenericEntity
    {
        public virtual System.Guid Guid { get; set; }
        public virtual int LicencjeDostępne { get; set; }
        public virtual string Kod { get; set; }
        public virtual string Nazwa { get; set; }
        public virtual string Nip { get; set; }
        public virtual string Imie { get; set; }
        public virtual string Nazwisko { get; set; }
        public virtual string Telefon { get; set; }
        public virtual string Email { get; set; }
        public virtual string KodPocztowy { get; set; }
        public virtual string KodPocztowyExt { get; set; }
        public virtual string Miejscowosc { get; set; }
        public virtual string Poczta { get; set; }
        public virtual string Gmina { get; set; }
        public virtual string Powiat { get; set; }
        public virtual string Wojewodztwo { get; set; }
        public virtual string Kraj { get; set; }
        public virtual string KrajKod { get; set; }
        public virtual string Ulica { get; set; }
        public virtual string NrDomu { get; set; }
        public virtual string NrLokalu { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        public virtual DateTime UpdatedDate { get; set; }

        public virtual byte[] RowVersion { get; set; }

        /// <summary>
        /// A new instance leaves this null; for loaded rows NHibernate supplies the collection.
        /// </summary>
        public virtual IList<LicenceEntity> Licencje { get; set; }

        public virtual bool AllowEmailFk { get; set; }
    }
}
