/*
 * Binds the Setting entity, keyed by string, to the generic data access class.
 */
using RalneRo.Domain.Model;

namespace RalneRo.Data.Dao
{
    class SettingDao : GenericDao<Setting, string>
    {
		
    }
}
