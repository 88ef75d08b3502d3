/*
 * Generates the next integer id for entities of type T. It reads every stored T through the
 * session, takes the largest getId value and adds one. The async variant computes the same value
 * synchronously.
 */
using NHibernate.Engine;
using NHibernate.Id;
using NHibernate.Linq;
using System.Linq;

namespace Inwentaryzator.Data.Common
{
    /// <summary>
    /// idの番号を自動で付与するクラス
    /// </summary>
    public class Autoincrement<T> : IIdentifierGenerator
        where T : IEntityGetId
    {
        /// <summary>
        /// Entityをsaveする時に自動で呼びになるメソッド
        /// </summary>
        public object Generate(ISessionImplementor session, object obj)
        {
            // Relies on the session object also implementing ISession; otherwise this cast throws
            // InvalidCastException.
            var dbSession = (NHibernate.ISession)session;
            // Starting at -1 makes an empty table yield 0, while stored ids 1, 4 and 2 yield 5.
            var max = -1;
            var list = dbSession.Query<T>().ToList();
            if (list.Count > 0)
            {
                max = list.Max(x => x.getId());
            }
            return max + 1;
        }

        public System.Threading.Tasks.Task<object> GenerateAsync(ISessionImplementor session, object obj, System.Threading.CancellationToken cancellationToken)
        {
            return System.Threading.Tasks.Task.FromResult(Generate(session, obj));
        }
    }
}
