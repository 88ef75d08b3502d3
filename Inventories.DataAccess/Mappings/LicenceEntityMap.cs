/*
 * Maps LicenceEntity with nullable columns for its scalar fields, KontrahentGuid as its own column
 * and the owner as a many-to-one reference. Cascade.All on that reference means saving or deleting
 * a licence also saves or deletes its KontrahentEntity. Through that owner's Licencje cascade, the
 * operation then reaches its other licences.
 */
using FluentNHibernate.Mapping;
using Inventories.DataAccess.Entities;

namespace Inventories.DataAccess.Mappings
{
    public class LicenceEntityMap : ClassMap<LicenceEntity>
    {
        public LicenceEntityMap()
        {
            this.Id(x => x.Id);

            this.Map(x => x.MachineId);
            this.Map(x => x.InterfaceType);
            this.Map(x => x.Model);
            this.Map(x => x.CompanyName);
            this.Map(x => x.OwnerName);
            this.Map(x => x.OwnerSurname);
            this.Map(x => x.AppName);
            this.Map(x => x.AppVer);
            this.Map(x => x.ComputerName);
            this.Map(x => x.CreationDate);
            this.Map(x => x.LastAccessTime);
            this.Map(x => x.Key);
            this.Map(x => x.IsAdminDevice);

            this.Map(x => x.RowVersion);

            this.Map(x => x.KontrahentGuid);

            this.References(x => x.Kontrahent)
                .Cascade.All();
        }
    }
}
