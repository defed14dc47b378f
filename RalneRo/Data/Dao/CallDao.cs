using System;
using System.Collections.Generic;
using NHibernate.Criterion;
using RalneRo.Domain.Model;

namespace RalneRo.Data.Dao
{
    public class CallDao : GenericDao<Call, int>
    {
        /// <summary>
        /// The newest calls first.
        /// </summary>
        public IList<Call> GetRecentCalls(int amount)
        {
            return Session.CreateCriteria<Call>().AddOrder(Order.Desc("Started")).SetMaxResults(amount).List<Call>();
        }

        /// <summary>
        /// Calls started from the day of <paramref name="from"/> through the whole day of
        /// <paramref name="to"/>, newest first; CallType.All takes every type.
        /// </summary>
        public IList<Call> FindByDateIntervalAndType(DateTime from, DateTime to, CallType type)
        {
            var criteria = Session.CreateCriteria<Call>()
                .Add(Restrictions.Ge("Started", from.Date))
                .Add(Restrictions.Lt("Started", to.Date.AddDays(1)));
            if (type != CallType.All)
                criteria.Add(Restrictions.Eq("Type", type));
            return criteria.AddOrder(Order.Desc("Started")).List<Call>();
        }
    }
}
