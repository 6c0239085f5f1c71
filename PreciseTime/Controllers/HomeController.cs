/*
 * Serves the site's pages plus two JSON endpoints for a Kendo score grid. GetScore loads every
 * stored score, turns its time into "day/month/year hour:minute:second:millisecond" text, and lets
 * ToDataSourceResult apply the request's paging, sorting and filtering. PostScore parses that same
 * text format back into a DateTime and saves a new score, so the two private helpers must stay in
 * step.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using PreciseTime.Data;
using PreciseTime.Models.HomeModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace PreciseTime.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }

        public ActionResult GetScore([DataSourceRequest] DataSourceRequest request)
        {
            var db = PreciseTimeContext.Create();
            var models = new List<ScoreViewModel>();
            foreach (var score in db.Scores)
            {
                models.Add(new ScoreViewModel()
                {
                    Id = score.Id,
                    Time = ParseDateToString(score.Time),
                    Value = score.Value
                });
            }

            // The request is applied to the in-memory list of formatted models, so sorting or
            // filtering on Time works on the text, not on dates.
            return Json(models.ToDataSourceResult(request));
        }

        public ActionResult PostScore([DataSourceRequest] DataSourceRequest request, string value, string time)
        {
            var db = PreciseTimeContext.Create();
            var parsedDate = ParseStringToDateTime(time);
            // int.Parse throws on empty or non-numeric input, and nothing here catches it.
            var parsedValue = int.Parse(value);
            db.Scores.Add(new Data.Models.Score()
            {
                Id = Guid.NewGuid(),
                Time = parsedDate,
                Value = parsedValue
            });
            db.SaveChanges();

            // Returns the raw inputs, not the parsed values or the new Id.
            return Json(new { Value = value, RawDate = time });
        }

        private string ParseDateToString(DateTime? date)
        {
            // Parts are not zero-padded, so 5 March 2020 09:04:07.089 becomes "5/3/2020 9:4:7:89".
            return $"{date.Value.Day}/{date.Value.Month}/{date.Value.Year} {date.Value.Hour}:{date.Value.Minute}:{date.Value.Second}:{date.Value.Millisecond}";
        }

        private DateTime ParseStringToDateTime(string rawDate)
        {
            // Split() with no arguments splits on whitespace. For example, "5/3/2020 9:4:7:89"
            // gives date parts [5,3,2020] and time parts [9,4,7,89], which produce new
            // DateTime(2020,3,5,9,4,7,89).
            var date = rawDate.Split();
            var rawSplittedDate = date[0];
            var rawSplittedTime = date[1];
            var parsedDate = rawSplittedDate.Split('/').Select(int.Parse).ToList();
            var parsedTime = rawSplittedTime.Split(':').Select(int.Parse).ToList();

            return new DateTime(parsedDate[2], parsedDate[1], parsedDate[0], parsedTime[0], parsedTime[1], parsedTime[2], parsedTime[3]);
        }
    }
}
