/*
 * Serializable database connection settings that GetConnectionString formats into a connection
 * string with Data Source, Initial Catalog, user and pwd keys.
 */
using System;

namespace AudioLogger.Server
{
    [Serializable]
    internal class ConnectionString
    {
        public string DataSource { get; set; }

        public string InitialCatalog { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string GetConnectionString()
        {
            return String.Format("Data Source={0};Initial Catalog={1};user={2};pwd={3};", DataSource, InitialCatalog, UserName, Password);
        }
    }
}
