/*
 * A generic repository over a unit of work. Reads query the entity set that uow exposes, while
 * add, edit and delete only register the entity with that same unit of work, which
 * commitUnitOfWork then commits. Disposing the repository disposes the unit of work it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SolmeRix.DataBaseModule.AbstractDB
{
    public abstract class BaseRepository<T> : IRepository<T>, IDisposable where T : class, IEntity
    {
        protected IUnitOfWork uow;

        public BaseRepository(IUnitOfWork unitOfWork)
        {
            if (unitOfWork == null) throw new ArgumentNullException("unitOfWork");

            uow = unitOfWork;
        }

        public virtual void deleteById(int id)
        {
            T entity = getById(id);
            // An unknown id is ignored.
            if (entity != null) delete(entity);
        }

        public virtual T getById(int id)
        {
            // Returns null when no entity has the id and throws if more than one does.
            return uow.setOfEntities<T>().SingleOrDefault(x => x.Id == id);
        }

        public virtual List<T> getById(List<int> idList)
        {
            List<T> retList = new List<T>();
            // Single throws when any id is missing; results follow the order of idList, and a
            // duplicate id appears twice.
            idList.ForEach(id => retList.Add(uow.setOfEntities<T>().Single(x => x.Id == id)));
            return retList;
        }

        public virtual IEnumerable<T> getAll()
        {
            return uow.setOfEntities<T>().ToList();
        }

        public virtual void add(T entity)
        {
            uow.registerNew(entity);
        }

        public virtual void delete(T entity)
        {
            uow.registerToDelete(entity);
        }

        public virtual void edit(T entity)
        {
            uow.registerChanged(entity);
        }

        public virtual void commitUnitOfWork()
        {
            uow.commit();
        }

        public void Dispose()
        {
            uow.Dispose();
        }
    }
}
