/*
 * Entity Framework context for Score entities that connects through the DefaultConnection
 * connection string and migrates the database to the latest Configuration. Context hands out one
 * lazily built shared instance, while Create returns a new instance on each call.
 */
using PreciseTime.Data.Migrations;
using PreciseTime.Data.Models;
using System.Data.Entity;

namespace PreciseTime.Data
{
    public class PreciseTimeContext : DbContext
    {
        private static PreciseTimeContext context;

        public PreciseTimeContext()
            : base("DefaultConnection")
        {
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<PreciseTimeContext, Configuration>());


        }

        public static PreciseTimeContext Context
        {
            get
            {
                #region Singleton

                // Built only on first access, and later calls reuse that same instance.
                if(context == null)
                {
                    context = new PreciseTimeContext();
                }

                #endregion

                return context;
            }
        }
        public IDbSet<Score> Scores { get; set; }

        public static PreciseTimeContext Create()
        {
            return new PreciseTimeContext();
        }
    }
}
