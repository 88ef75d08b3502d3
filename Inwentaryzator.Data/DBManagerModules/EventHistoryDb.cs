/*
 * Reads and writes EventHistory records through NHibernate. Each method opens a new session from
 * the shared factory and closes it before returning.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Inventories.DataAccess.Entities;

namespace Inwentaryzator.Data.DBManagerModules
{
    public class EventHistoryDb
    {
        #region --- Fields ---

        private readonly ISessionFactory _sessionFactory;

        #endregion

        #region --- Constructor ---

        public EventHistoryDb(ISessionFactory sessionFactory)
        {
            _sessionFactory = sessionFactory;
        }

        #endregion

        #region --- Public Methods ---

        /// <summary>
        /// Zwraca wszystkie zapisane zdarzenia.
        /// </summary>
        /// <returns></returns>
        public List<EventHistory> getAllEventHistory()
        {
            List<EventHistory> response;
            using (var session = _sessionFactory.OpenSession())
            {
                // ToList runs the query while the session is still open. The entities it returns
                // are detached once the using block disposes the session.
                response = session.Query<EventHistory>().ToList();
            }
            return response;
        }

        /// <summary>
        /// Dodaje zdarzenie do bazy danych.
        /// </summary>
        /// <param name="eventHistory"></param>
        public void addEventHistory(EventHistory eventHistory)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var transaction = session.BeginTransaction())
                {
                    // SaveOrUpdate inserts or updates, depending on whether NHibernate treats the
                    // entity as already persisted. Nothing reaches the database until Commit
                    // succeeds.
                    session.SaveOrUpdate(eventHistory);

                    transaction.Commit();
                }
            }
        }

        #endregion
    }
}
