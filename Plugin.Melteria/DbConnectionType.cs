namespace Plugin.Melteria
{
    /// <summary>
    /// The database kinds the settings panel offers; stored by name in the DatabaseType setting.
    /// </summary>
    public enum DbConnectionType
    {
        SqlServer,
        PervasiveSql
    }
}
