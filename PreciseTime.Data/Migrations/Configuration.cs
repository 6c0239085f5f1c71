/*
 * Configures Entity Framework migrations for the context and seeds an empty Scores table with 100
 * scores sharing one fixed time, each with a random value and new Guid.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;

namespace PreciseTime.Data.Migrations
{
    public sealed class Configuration : DbMigrationsConfiguration<PreciseTimeContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = true;
        }

        protected override void Seed(PreciseTimeContext context)
        {

           Random Randomizer = new Random();
          
           
           
            // Seeding stops when any score exists, so later migrations add no further 100 rows.
            if (context.Scores.Any()) return;
            for (int i = 0; i < 100; i++)
            {
                // Value is 0 to 9, as Next excludes its upper bound.
                context.Scores.Add(new Models.Score { Time = new DateTime(1995, 1, 18, 11, 43, 44, 45), Value = Randomizer.Next(0, 10), Id = Guid.NewGuid() });
            }

        }
    }
}
