using System;
using NHibernate;
using NHibernate.Context;

namespace Inventories.DataAccess
{
    public class SessionContext : IDisposable
    {
        private readonly DatabaseConfig config;

        /// <summary>
        /// The session the outermost context on this thread owns; nested contexts share it.
        /// </summary>
        [ThreadStatic]
        private static ISession ownedSession;
        private readonly bool ownsSession;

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
            var session = config.GetCurrentSession();
            ownsSession = ownedSession != session;
            if (ownsSession) ownedSession = session;
        }

        public void Flush()
        {
            config.GetCurrentSession().Flush();
        }

        /// <summary>
        /// Unbinds and closes the session only in the outermost context, so a nested context
        /// leaves the shared session open.
        /// </summary>
        public void Dispose()
        {
            if (!ownsSession) return;
            ownedSession = null;
            var session = CurrentSessionContext.Unbind(this.config.SessionFactory);
            session.Close();
            session.Dispose();
        }
    }
}
