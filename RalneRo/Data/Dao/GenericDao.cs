using System.Collections.Generic;
using NHibernate;
using RalneRo.Util;

namespace RalneRo.Data.Dao
{
    /// <summary>
    /// Data access over the session bound to the current session context (SessionUtil).
    /// </summary>
    public class GenericDao<T, TId> where T : class
    {
        protected ISession Session
        {
            get { return SessionUtil.GetCurrentSession(); }
        }

        public IList<T> FindAll()
        {
            return Session.CreateCriteria<T>().List<T>();
        }

        public T MakePersistent(T entity)
        {
            Session.SaveOrUpdate(entity);
            return entity;
        }

        public void MakeTransient(T entity)
        {
            Session.Delete(entity);
        }
    }
}
