/*
 * Base class for a unit-of-work operation. Subclasses put their work in coreLogic. execute records
 * the start time, runs coreLogic and then commits the shared unit of work unless
 * IsUOWcommitDisable is set. executeAsync runs the same sequence on a new thread, creates a T unit
 * of work when none was supplied, and disposes it afterwards.
 */
using System;
using SolmeRix.DataBaseModule.AbstractDB;
using SolmeRix.LoggerModule;

namespace SolmeRix.AbstractService
{
    public abstract class BaseService
    {
        protected IUnitOfWork uow;

        protected LoggerManager logger = LoggerManager.Instance;

        public DateTime DateTimeOfExecuting { get; protected set; }

        public BaseService(IUnitOfWork uow)
        {
            if (uow == null) throw new ArgumentNullException("uow");

            this.uow = uow;
        }

        /// <summary>
        /// Leaves uow null, so execute skips the commit, while executeAsync creates a unit of work
        /// before running.
        /// </summary>
        public BaseService()
        {
        }

        public void executeAsync<T>() where T : class, IUnitOfWork, new()
        {
            System.Threading.Thread asynhrTask = new System.Threading.Thread(this.wrapMethodAsync<T>);
            asynhrTask.Start();
        }

        private void wrapMethodAsync<T>() where T : class, IUnitOfWork, new()
        {
            try
            {
                if (uow == null) uow = new T();
                this.execute();
            }
            catch (Exception ex)
            {
                LoggerManager.Instance.logAppMainException(ex);
            }
            finally
            {
                // Runs after success or failure, so the unit of work is disposed whether it was
                // passed in or created here.
                if (uow != null) uow.Dispose();
            }
        }

        public void execute()
        {
            DateTimeOfExecuting = DateTime.Now;
            coreLogic();
            if (uow != null && IsUOWcommitDisable == false) uow.commit();
        }

        public void execute(string executingUsername)
        {
            this.execute();
            logEvent(executingUsername);
        }

        public bool IsUOWcommitDisable { get; set; }

        protected abstract void logEvent(string executingUsername);

        protected abstract void coreLogic();
    }
}
