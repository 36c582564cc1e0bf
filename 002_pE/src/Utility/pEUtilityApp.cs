/*
 * Declares an internal class pEUtilityApp with only an empty constructor.
 */
using Microsoft.Data.SqlClient;
using pE.Services.ServerShared;
using System.Collections.Concurrent;

namespace pE.Utility
{
    class pEUtilityApp
    {
        public pEUtilityApp()
        {
        }
    }

}
