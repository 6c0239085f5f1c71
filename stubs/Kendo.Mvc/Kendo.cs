// Stand-in for Telerik's Kendo.Mvc, which no registry here serves: binds the grid's posted page, pageSize and
// sort ("Field-asc~Other-desc") and sorts and pages rows in memory.
using Kendo.Mvc.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Kendo.Mvc.UI
{
    public class DataSourceRequest
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public string Sort { get; set; }
    }

    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }
        public int Total { get; set; }
    }

    public class DataSourceRequestAttribute : CustomModelBinderAttribute, IModelBinder
    {
        public override IModelBinder GetBinder() => this;

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var fields = controllerContext.HttpContext.Request.Params;
            int.TryParse(fields["page"], out var page);
            int.TryParse(fields["pageSize"], out var pageSize);
            return new DataSourceRequest { Page = page, PageSize = pageSize, Sort = fields["sort"] };
        }
    }
}

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        public static DataSourceResult ToDataSourceResult<T>(this IEnumerable<T> rows, DataSourceRequest request)
        {
            var all = rows.ToList();
            var data = all.AsEnumerable();
            // OrderBy is stable, so sorting by the last field first leaves the first field leading.
            foreach (var sort in (request.Sort ?? "").Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries).Reverse())
            {
                var parts = sort.Split('-');
                var property = typeof(T).GetProperty(parts[0]);
                Func<T, object> key = row => property.GetValue(row);
                data = parts.Length > 1 && parts[1] == "desc" ? data.OrderByDescending(key) : data.OrderBy(key);
            }
            if (request.PageSize > 0)
            {
                data = data.Skip((Math.Max(request.Page, 1) - 1) * request.PageSize).Take(request.PageSize);
            }
            return new DataSourceResult { Data = data.ToList(), Total = all.Count };
        }
    }
}
