/*
 * Maps KontrahentEntity with a database-generated identity key, a unique not-null Guid, plain
 * nullable columns for the other scalar fields and a one-to-many Licencje collection.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class KontrahentEntityMap : ClassMap<KontrahentEntity>
    {
        public KontrahentEntityMap()
        {
            this.Id(x => x.Id).GeneratedBy.Identity();

            this.Map(x => x.Guid).UniqueKey("Guid").Not.Nullable();
            this.Map(x => x.LicencjeDostępne);
            this.Map(x => x.Kod);
            this.Map(x => x.Nazwa);
            this.Map(x => x.Nip);
            this.Map(x => x.Imie);
            this.Map(x => x.Nazwisko);
            this.Map(x => x.Telefon);
            this.Map(x => x.Email);
            this.Map(x => x.KodPocztowy);
            this.Map(x => x.KodPocztowyExt);
            this.Map(x => x.Miejscowosc);
            this.Map(x => x.Poczta);
            this.Map(x => x.Gmina);
            this.Map(x => x.Powiat);
            this.Map(x => x.Wojewodztwo);
            this.Map(x => x.Kraj);
            this.Map(x => x.KrajKod);
            this.Map(x => x.Ulica);
            this.Map(x => x.NrDomu);
            this.Map(x => x.NrLokalu);
            this.Map(x => x.CreatedDate);
            this.Map(x => x.UpdatedDate);

            this.Map(x => x.RowVersion);

            // Cascade.All saves, updates and deletes each LicenceEntity together with its parent.
            // Together with the cascade on LicenceEntity.Kontrahent, an operation started from
            // either side reaches the other.
            this.HasMany(x => x.Licencje).Cascade.All();

            this.Map(x => x.AllowEmailFk);
        }
    }
}
