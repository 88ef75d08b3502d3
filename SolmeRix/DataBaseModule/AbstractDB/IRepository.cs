/*
 * Generic repository contract for reference types: list all, add, delete and edit entities, commit
 * the unit of work, and dispose.
 */
using System;
using System.Collections.Generic;

namespace SolmeRix.DataBaseModule.AbstractDB
{
    public interface IRepository<T> : IDisposable where T : class
    {
        IEnumerable<T> getAll();

        void add(T entity);

        void delete(T entity);

        void edit(T entity);

        void commitUnitOfWork();
    }
}
