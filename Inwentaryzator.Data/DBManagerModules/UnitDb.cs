/*
 * Manages measurement units through NHibernate: listing them, finding one by id or short name,
 * adding, deleting and tracking which unit is the default. Each method opens short-lived sessions
 * from the shared factory, and the units it returns are detached once those sessions close.
 * SetDefaultUnit clears the flag on every default unit and then sets it on the given unit.
 * GetDefaultUnit and GetDefaultUnitShortName first repair the IsDefault flags when the number of
 * default units is not exactly one. GetUnitIdByShortName falls back to the default unit's id when
 * no short name matches.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Inventories.DataAccess.Entities;

namespace Inwentaryzator.Data.DBManagerModules
{
    public class UnitDb
    {
        #region --- Fields ---

        private readonly ISessionFactory _sessionFactory;

        #endregion

        #region --- Constructor ---

        public UnitDb(ISessionFactory sessionFactory)
        {
            _sessionFactory = sessionFactory;
        }

        #endregion

        #region --- Public Methos

        /// <summary>
        /// Zwraca wszystkie jednostki w bazie danych.
        /// </summary>
        public IQueryable<Unit> UnitTable
        {
            get
            {
                // The units are read before the stateless session is disposed.
                using (var session = _sessionFactory.OpenStatelessSession())
                {
                    // ToList loads every row into memory, so further LINQ calls on the returned
                    // IQueryable run in memory, not in the database.
                    return session.Query<Unit>().ToList().AsQueryable();
                }
            }
        }

        /// <summary>
        /// Tworzy domyslne jednostki.
        /// </summary>
        private void CreateDefaultData()
        {
            // Inserts a fixed starter set of nine units in one transaction, with "szt" as the only
            // default. It is called only from SetDefaultUnit when the table is empty; each call
            // inserts new rows.
            using (var session = _sessionFactory.OpenSession())
            {
                using (var t = session.BeginTransaction())
                {
                    Unit unit = new Unit {ShortName = "-", Name = "brak", IsDefault = false};
                    session.Save(unit);

                    unit = new Unit {ShortName = "szt", Name = "sztuka", IsDefault = true};
                    session.Save(unit);

                    unit = new Unit {ShortName = "kg", Name = "kilogram", IsDefault = false};
                    session.Save(unit);

                    unit = new Unit {ShortName = "mb", Name = "metr bieżący", IsDefault = false};
                    session.Save(unit);

                    unit = new Unit {ShortName = "cm", Name = "centymetr", IsDefault = false};
                    session.Save(unit);

                    unit = new Unit {ShortName = "l", Name = "litr", IsDefault = false};
                    session.Save(unit);

                    unit = new Unit {ShortName = "para", Name = "para", IsDefault = false};
                    session.Save(unit);

                    unit = new Unit {ShortName = "opak.", Name = "opakowanie", IsDefault = false};
                    session.Save(unit);

                    unit = new Unit {ShortName = "zest.", Name = "zestaw", IsDefault = false};
                    session.Save(unit);

                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Ustawia domyslna jednoske.
        /// </summary>
        /// <param name="unit"></param>
        public void SetDefaultUnit(Unit unit)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                // This query is deferred and runs in the foreach below, after the starter units
                // may have been inserted. On an empty table it therefore also clears the "szt"
                // flag that CreateDefaultData just set.
                var q = session.Query<Unit>().Where(x => x.IsDefault);

                // The defaults are inserted only when there are no units at all.
                if (!session.Query<Unit>().Any())
                {
                    // CreateDefaultData uses its own session and commits before this session's
                    // transaction begins.
                    CreateDefaultData();
                }
                using (var t = session.BeginTransaction())
                {
                    foreach (var un in q)
                    {
                        un.IsDefault = false;
                        session.SaveOrUpdate(un);
                    }

                    t.Commit();
                }
            }
            // The passed unit is flagged and saved in a fresh session after the clearing commit,
            // which leaves it as the default. Example: switching from "szt" to "kg" first clears
            // "szt", then marks "kg".
            using (var session = _sessionFactory.OpenSession())
            {
                using (var t = session.BeginTransaction())
                {
                    unit.IsDefault = true;
                    session.SaveOrUpdate(unit);

                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Zwraca wszystkie jednostki.
        /// </summary>
        /// <returns></returns>
        public List<Unit> GetAllUnits()
        {
            List<Unit> response;

            using (var session = _sessionFactory.OpenSession())
            {
                response = session.Query<Unit>().ToList();
            }

            return response;
        }

        /// <summary>
        /// Zwraca identyfikator podstawowej jednostki.
        /// </summary>
        /// <returns></returns>
        public int GetDefaultUnitId()
        {
            Unit temp = GetDefaultUnit();
            // When no default unit is found, the fallback id 1 is returned.
            int response = temp?.Id ?? 1;

            return response;
        }

        /// <summary>
        /// Zwraca domyslna jednostkę.
        /// </summary>
        /// <returns></returns>
        public Unit GetDefaultUnit()
        {
            Unit unit = null;
            using (var session = _sessionFactory.OpenSession())
            {
                using (var t = session.BeginTransaction())
                {
                    var q = session.Query<Unit>().Where(x => x.IsDefault);
                    // The repair runs only when the number of default units is not exactly one.
                    // With two or more, each stays default only if its short name is "szt" in any
                    // letter case, so defaults "kg" and "Szt" leave only "Szt". With none, the
                    // loop has nothing to change and the method returns null.
                    if (q.Count() != 1)
                    {
                        foreach (var un in q)
                        {
                            un.IsDefault = (un.ShortName.ToLower()).Equals("szt");
                            session.SaveOrUpdate(un);
                        }

                        t.Commit();
                    }
                }
            }
            // The read uses a new session and so sees the flags committed above.
            using (var session = _sessionFactory.OpenSession())
            {
                unit = session.Query<Unit>().FirstOrDefault(x => x.IsDefault);
            }

            return unit;
        }

        /// <summary>
        /// Zwraca skrót domyślnej jednoski.
        /// </summary>
        /// <returns></returns>
        public string GetDefaultUnitShortName()
        {
            Unit unit = null;
            using (var session = _sessionFactory.OpenSession())
            {
                using (var t = session.BeginTransaction())
                {
                    var q = session.Query<Unit>().Where(x => x.IsDefault);
                    // Same repair as in GetDefaultUnit: when the count of defaults is not one,
                    // only flagged units whose lower-cased short name is "szt" keep the flag.
                    if (q.Count() != 1)
                    {
                        foreach (var un in q)
                        {
                            un.IsDefault = (un.ShortName.ToLower()).Equals("szt");
                            session.SaveOrUpdate(un);
                        }

                        t.Commit();
                    }
                }
            }
            using (var session = _sessionFactory.OpenSession())
            {
                unit = session.Query<Unit>().FirstOrDefault(x => x.IsDefault);
            }

            // If no unit is default after the repair, "szt" is returned even when no such unit
            // exists.
            string result = unit?.ShortName ?? "szt";

            return result;
        }

        /// <summary>
        /// Zwraca identyfikator jednosti miary po skrócie.
        /// </summary>
        /// <param name="shortName"></param>
        /// <returns></returns>
        public int GetUnitIdByShortName(string shortName)
        {
            Unit resultTemp;
            using (var session = _sessionFactory.OpenSession())
            {
                // SingleOrDefault throws if two units share the short name. With no match, the
                // default unit's id is returned instead.
                resultTemp = session.Query<Unit>().SingleOrDefault(x => x.ShortName.Equals(shortName));
            }

            if (resultTemp == null)
            {
                return GetDefaultUnitId();
            }

            int result = resultTemp.Id;

            return result;
        }

        /// <summary>
        /// Zwraca jednostkę po jej identyfikatorze.
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public Unit GetUnitById(int unitId)
        {
            Unit result;
            using (var session = _sessionFactory.OpenSession())
            {
                // Returns null when no unit has this id.
                result = session.Query<Unit>().SingleOrDefault(x => x.Id == unitId);
            }
            return result;
        }

        /// <summary>
        /// Zwraca jednostkę po jej skróce.
        /// </summary>
        /// <param name="shortName"></param>
        /// <returns></returns>
        public Unit GetUnitByShortName(string shortName)
        {
            Unit result;
            using (var session = _sessionFactory.OpenSession())
            {
                // Returns null for an unknown short name, unlike GetUnitIdByShortName, which falls
                // back to the default.
                result = session.Query<Unit>().SingleOrDefault(x => x.ShortName.Equals(shortName));
            }
            return result;
        }

        /// <summary>
        /// Aktualizuje lub dodaje jednoskę w bazie danych.
        /// </summary>
        /// <param name="unit"></param>
        public void AddOrUpdateUnit(Unit unit)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var t = session.BeginTransaction())
                {
                    // A new unit (Id 0) is always stored with IsDefault false; an existing unit
                    // keeps whatever flag the caller set.
                    if (unit.Id == 0)
                    {
                        unit.IsDefault = false;
                    }
                    session.SaveOrUpdate(unit);

                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Usuwa jednostke po skrócie.
        /// </summary>
        /// <param name="shortName"></param>
        public void DeleteUnitByShorName(string shortName)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var t = session.BeginTransaction())
                {
                    // FirstOrDefault takes one unit if several share the short name. When none
                    // matches, the method returns before Commit, and disposing the uncommitted
                    // transaction leaves the database unchanged.
                    var toDelete = session.Query<Unit>().FirstOrDefault(x => x.ShortName.Equals(shortName));
                    if (toDelete == null) return;
                    session.Delete(toDelete);
                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Usuwa jednostke po jej identyfikatorze.
        /// </summary>
        /// <param name="id"></param>
        public void DeleteUnitById(int id)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var t = session.BeginTransaction())
                {
                    // For an unknown id nothing is deleted and nothing is committed.
                    var toDelete = session.Query<Unit>().FirstOrDefault(x => x.Id == id);
                    if (toDelete == null) return;
                    session.Delete(toDelete);
                    t.Commit();
                }
            }
        }

        #endregion
    }
}
