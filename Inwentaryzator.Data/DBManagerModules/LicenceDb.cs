/*
 * Stores licence and customer details in the local database through NHibernate. Licence fields are
 * key-value AppData rows, each found by a fixed KeyName string, with the text in Value1 and
 * sometimes Value2. The save methods delete and rewrite those rows, and the getters read them
 * back, mostly returning an empty string when a row is absent. Customer data lives in
 * KontrahentEntity rows, converted to and from the Kontrahent model by a PowerMapper container
 * built on each call. Every method opens its own session, so calls share only the session factory
 * and the logger.
 */
using System;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

using Inwentaryzator.Common.Extensions;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Data.Models;
using Inventories.DataAccess.Entities;
using PowerMapper;

namespace Inwentaryzator.Data.DBManagerModules
{
    public class LicenceDb
    {
        #region --- Fields ---

        private readonly ISessionFactory _sessionFactory;
        /// <summary>
        /// Logger used by the customer methods to record mapping and commit exceptions, which they
        /// log instead of rethrowing.
        /// </summary>
        private readonly LoggerManager _logger = LoggerManager.Instance;

        #endregion

        #region --- Constructor ---

        public LicenceDb(ISessionFactory sessionFactory)
        {
            _sessionFactory = sessionFactory;
        }

        #endregion

        #region --- Public Methos

        /// <summary>
        /// Zapisuje w bazie danych licencje.
        /// </summary>
        /// <param name="licenseKey"> Kod licencji programu </param>
        /// <param name="licenseCompany"> Nazwa firmy </param>
        /// <param name="licenseName"> Imie dla programu </param>
        /// <param name="licenseSurname"> Nazwisko dla programu </param>
        /// <param name="nip"> Nip </param>
        /// <param name="email"> Email </param>
        /// <param name="address"> Adres </param>
        public void SaveLicenseKey(string licenseKey, string licenseCompany, string licenseName, string licenseSurname,
            string nip, string email, string address)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var session_transction = session.BeginTransaction())
                {
                    // All existing licence rows are deleted first, in the same transaction. After
                    // commit only the rows written below remain, so a field passed as blank loses
                    // its old value instead of keeping it.
                    foreach (var row in
                        session.Query<AppData>()
                            .Where(
                                x =>
                                    x.KeyName == "LicenseKey" || x.KeyName == "LicenseCompany" ||
                                    x.KeyName == "LicenseCompanyEmail" || x.KeyName == "LicenseCompanyNip" ||
                                    x.KeyName == "LicenseCompanyAddress" || x.KeyName == "LicenseOwnerName").ToList())
                        session.Delete(row);

                    // This instance is only a starting value; each branch below replaces it with a
                    // new row before saving.
                    var appDyn = new AppData();

                    if (!licenseKey.IsNullEmptyWhite())
                    {
                        appDyn = new AppData { KeyName = "LicenseKey", Value1 = licenseKey};
                        session.SaveOrUpdate(appDyn);
                    }

                    // The owner row is written only when both name and surname are non-blank. If
                    // either is blank no owner row remains, and both owner getters return an empty
                    // string.
                    if (!(licenseSurname.IsNullEmptyWhite() || licenseName.IsNullEmptyWhite()))
                    {
                        appDyn = new AppData { KeyName = "LicenseOwnerName", Value1 = licenseName, Value2 = licenseSurname};
                        session.SaveOrUpdate(appDyn);
                    }

                    if (!licenseCompany.IsNullEmptyWhite())
                    {
                        appDyn = new AppData { KeyName = "LicenseCompany", Value1 = licenseCompany };
                        session.SaveOrUpdate(appDyn);
                    }

                    if (!nip.IsNullEmptyWhite())
                    {
                        appDyn = new AppData { KeyName = "LicenseCompanyNip", Value1 = nip };
                        session.SaveOrUpdate(appDyn);
                    }

                    if (!email.IsNullEmptyWhite())
                    {
                        appDyn = new AppData { KeyName = "LicenseCompanyEmail", Value1 = email };
                        session.SaveOrUpdate(appDyn);
                    }

                    if (!address.IsNullEmptyWhite())
                    {
                        appDyn = new AppData { KeyName = "LicenseCompanyAddress", Value1 = address };
                        session.SaveOrUpdate(appDyn);
                    }

                    // The deletes and inserts above take effect together when this commit
                    // succeeds.
                    session_transction.Commit();
                }
            }
        }

        /// <summary>
        /// Zwraca clucz licencji programu z bazy danych.
        /// </summary>
        /// <returns></returns>
        public string GetLicenseKey()
        {
            string result;
            using (var session = _sessionFactory.OpenSession())
            {
                // With no matching row the result is an empty string. If several rows share the
                // key, the first row in the query's result is used.
                var temp = session.Query<AppData>().Where(x => x.KeyName == "LicenseKey").ToList();

                result = temp.Count == 0 ? string.Empty : temp[0].Value1;
            }
            return result;
        }

        /// <summary>
        /// Zwraca nazwe wlasciciela programu.
        /// </summary>
        /// <returns></returns>
        public string GetLicenseOwnerName()
        {
            string result;
            using (var session = _sessionFactory.OpenSession())
            {
                // Name and surname share one AppData row: Value1 holds the name, and
                // GetLicenseOwnerSurname reads Value2 of the same row.
                var temp = session.Query<AppData>().Where(x => x.KeyName == "LicenseOwnerName").ToList();

                result = temp.Count == 0 ? string.Empty : temp[0].Value1;
            }
            return result;
        }

        /// <summary>
        /// Zwraca nazwisko wlasciciela programu.
        /// </summary>
        /// <returns></returns>
        public string GetLicenseOwnerSurname()
        {
            string result;
            using (var session = _sessionFactory.OpenSession())
            {
                var temp = session.Query<AppData>().Where(x => x.KeyName == "LicenseOwnerName").ToList();

                result = temp.Count == 0 ? string.Empty : temp[0].Value2;
            }
            return result;
        }

        /// <summary>
        /// Zwraca firme dla ktorej jest przypisana licencja.
        /// </summary>
        /// <returns></returns>
        public string GetLicenseCompanyName()
        {
            string result;
            using (var session = _sessionFactory.OpenSession())
            {
                var temp = session.Query<AppData>().Where(x => x.KeyName == "LicenseCompany").ToList();

                result = temp.Count == 0 ? string.Empty : temp[0].Value1;
            }
            return result;
        }

        /// <summary>
        /// Zwraca nip firmy dla ktorej jest przypisana licencja.
        /// </summary>
        /// <returns></returns>
        public string GetNip()
        {
            string result;
            using (var session = _sessionFactory.OpenSession())
            {
                var temp = session.Query<AppData>().Where(x => x.KeyName == "LicenseCompanyNip").ToList();

                result = temp.Count == 0 ? string.Empty : temp[0].Value1;
            }
            return result;
        }

        /// <summary>
        /// Zwraca email firmy dla ktorej jest przypisana licencja.
        /// </summary>
        /// <returns></returns>
        public string GetEmail()
        {
            string result;
            using (var session = _sessionFactory.OpenSession())
            {
                var temp = session.Query<AppData>().Where(x => x.KeyName == "LicenseCompanyEmail").ToList();

                result = temp.Count == 0 ? string.Empty : temp[0].Value1;
            }
            return result;
        }

        /// <summary>
        /// Zwraca adres firmy dla ktorej jest przypisana licencja.
        /// </summary>
        /// <returns></returns>
        public string GetAddress()
        {
            string result;
            using (var session = _sessionFactory.OpenSession())
            {
                var temp = session.Query<AppData>().Where(x => x.KeyName == "LicenseCompanyAddress").ToList();

                result = temp.Count == 0 ? string.Empty : temp[0].Value1;
            }
            return result;
        }

        /// <summary>
        /// Zapisuje wygenerowaneid komputera w bazie danych.
        /// </summary>
        /// <param name="computerId"></param>
        public void SaveGeneratedComputerId(string computerId)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var session_transction = session.BeginTransaction())
                {
                    // Earlier ManualGenId rows are removed, so after this commit the key holds
                    // only the value saved here.
                    foreach (var row in
                        session.Query<AppData>()
                            .Where(x => x.KeyName == "ManualGenId")
                            .ToList())
                        session.Delete(row);

                    var temp = new AppData
                    {
                        KeyName = "ManualGenId",
                        Value1 = computerId
                    };

                    session.SaveOrUpdate(temp);

                    session_transction.Commit();
                }
            }
        }

        /// <summary>
        /// Zwraca wygenerowany identyfikator komputera.
        /// </summary>
        /// <returns></returns>
        public string GetGeneratedComputerId()
        {
            string deviceIdbase64;
            using (var session = _sessionFactory.OpenSession())
            {
                // Unlike the other getters, this returns null rather than an empty string when no
                // identifier has been saved.
                var temp = session.Query<AppData>().FirstOrDefault(x => x.KeyName == "ManualGenId");

                deviceIdbase64 = temp?.Value1;
            }

            return deviceIdbase64;
        }

        /// <summary>
        /// Zwraca informacje o klencie.
        /// </summary>
        /// <returns></returns>
        public Kontrahent GetCustomerInfo()
        {
            Kontrahent result = null;
            using (var session = _sessionFactory.OpenSession())
            {
                // Mapping happens only when the table holds exactly one customer. With zero or
                // several rows the method returns null.
                var dbCount = session.Query<KontrahentEntity>().Count();
                if (dbCount == 1)
                {
                    var entity = session.Query<KontrahentEntity>().SingleOrDefault();
                    var mapper = Mapper.CreateContainer();
                    mapper.Configure<KontrahentEntity, Kontrahent>().WithOptions(MemberMapOptions.Diagnostics);
                    try
                    {
                        // If mapping throws, the exception is logged and the method still returns
                        // null.
                        result = mapper.Map<KontrahentEntity, Kontrahent>(entity);
                    }
                    catch (Exception ex)
                    {
                        _logger.logAppMainException(ex);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Dodaje nowe dane klieta.
        /// </summary>
        /// <param name="lic"></param>
        public void SaveNewCustomerLicenceInformation(Kontrahent lic)
        {
            var mapper = Mapper.CreateContainer();
            mapper.Configure<Kontrahent, KontrahentEntity>().WithOptions(MemberMapOptions.Diagnostics);
            var kontrahentEntity = mapper.Map<Kontrahent, KontrahentEntity>(lic);

            // A null mapping result stops the save with a NullReferenceException before any
            // session is opened. So does a licence count that differs from the source model; one
            // list null and the other not also counts as different.
            if (kontrahentEntity == null) throw new NullReferenceException("kontrahentEntity");
            if(kontrahentEntity.Licencje?.Count != lic.Licencje?.Count) throw new NullReferenceException("Licencje");
            // The identifiers copied from lic are cleared on the customer and on every licence.
            // SaveOrUpdate then stores them as new rows rather than updating rows with the same
            // ids.
            kontrahentEntity.Id = 0;
            if (kontrahentEntity.Licencje != null)
                foreach (var l in kontrahentEntity.Licencje)
                {
                    l.Id = 0;
                }


            using (var sessionSQLite = _sessionFactory.OpenSession())
            {
                using (var session_transction = sessionSQLite.BeginTransaction())
                {
                    sessionSQLite.SaveOrUpdate(kontrahentEntity);

                    // A commit failure is logged and not rethrown, so returning from this method
                    // does not show whether the save happened.
                    try
                    {
                        session_transction.Commit();
                    }
                    catch (Exception ex)
                    {
                        _logger.logAppMainException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Aktualizuje informacje o klencie.
        /// </summary>
        /// <param name="lic"></param>
        public void UpdateCustomerLicenceInformation(Kontrahent lic)
        {
            var mapper = Mapper.CreateContainer();
            mapper.Configure<Kontrahent, KontrahentEntity>().WithOptions(MemberMapOptions.Diagnostics);
            var kontrahentEntity = mapper.Map<Kontrahent, KontrahentEntity>(lic);

            if (kontrahentEntity == null) throw new NullReferenceException("kontrahentEntity");
            if (kontrahentEntity.Licencje?.Count != lic.Licencje?.Count) throw new NullReferenceException("Licencje");

            using (var sessionSQLite = _sessionFactory.OpenSession())
            {
                // The stored customer is looked up by Guid first and, if that finds nothing, by
                // company name, surname and first name together. SingleOrDefault throws if more
                // than one row matches either query.
                var result =
                    sessionSQLite.Query<KontrahentEntity>()
                        .SingleOrDefault(x => x.Guid.Equals(kontrahentEntity.Guid)) ??
                    sessionSQLite.Query<KontrahentEntity>()
                        .SingleOrDefault(
                            x =>
                                x.Nazwa.Equals(kontrahentEntity.Nazwa) &&
                                x.Nazwisko.Equals(kontrahentEntity.Nazwisko) &&
                                x.Imie.Equals(kontrahentEntity.Imie));
                if (result != null)
                {
                    // Copying the stored Id makes the later SaveOrUpdate update that customer.
                    // Without a match, the Id stays as the mapper copied it from lic.
                    kontrahentEntity.Id = result.Id;
                    // Each licence takes the Id of the stored licence with the same MachineId, or
                    // 0 when none matches. Example: stored ids 5 (machine A) and 7 (machine B),
                    // with incoming machines A and C, give ids 5 and 0, so A is updated and C is
                    // inserted.
                    if (kontrahentEntity.Licencje != null)
                        foreach (var l in kontrahentEntity.Licencje)
                            l.Id = result.Licencje.Where(x => x.MachineId.Equals(l.MachineId)).Select(x => x.Id).DefaultIfEmpty(0).SingleOrDefault();
                }
            }

            // The save runs in a second session, so the mapped entity is saved as a detached
            // object, not as the instances loaded by the lookup above.
            using (var sessionSQLite = _sessionFactory.OpenSession())
            {
                using (var session_transction = sessionSQLite.BeginTransaction())
                {
                    sessionSQLite.SaveOrUpdate(kontrahentEntity);

                    try
                    {
                        // As in SaveNewCustomerLicenceInformation, a commit failure is only
                        // logged.
                        session_transction.Commit();
                    }
                    catch (Exception ex)
                    {
                        _logger.logAppMainException(ex);
                    }
                }
            }
        }
        #endregion
    }
}
