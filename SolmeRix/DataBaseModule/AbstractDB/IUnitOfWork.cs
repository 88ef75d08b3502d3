/*
 * Unit-of-work contract for entities with an Id: register entities as new, deleted or changed,
 * query a set per type, then commit or roll back.
 */
using System;
using System.Linq;

namespace SolmeRix.DataBaseModule.AbstractDB
{
    public interface IUnitOfWork : IDisposable
    {
        void commit();
        void rollback();

        void registerNew<T>(T entity) where T : class, IEntity;
        void registerToDelete<T>(T entity) where T : class, IEntity;
        void registerChanged<T>(T entity) where T : class, IEntity;

        IQueryable<T> setOfEntities<T>() where T : class, IEntity;
    }
}
