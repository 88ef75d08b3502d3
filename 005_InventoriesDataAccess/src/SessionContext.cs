using System;
using NHibernate.Context;

namespace Inventories.DataAccess
{
    public class SessionContext : IDisposable
    {
        private readonly DatabaseConfig config;

        /// <summary>
        /// Reuses a session already bound to this thread instead of opening a second one.
        /// </summary>
        public SessionContext(DatabaseConfig config)
        {
            
            this.config = config;

            if (!CurrentSessionContext.HasBind(config.SessionFactory))
            {
                CurrentSessionContext.Bind(config.OpenSession());
            }
            
        }

        public void Flush()
        {
            config.GetCurrentSession().Flush();
        }

        /// <summary>
        /// Unbinds whatever session is bound on this thread, even one bound elsewhere, so nesting
        /// two contexts closes the shared session at the first Dispose.
        /// </summary>
        public void Dispose()
        {
            var session = CurrentSessionContext.Unbind(this.config.SessionFactory);
            session.Close();
            session.Dispose();
        }
    }
}
