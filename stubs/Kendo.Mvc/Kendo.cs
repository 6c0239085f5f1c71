// Stand-in for Telerik's Kendo.Mvc: binds the grid's page, pageSize and sort ("Field-asc~Other-desc"), then sorts and pages in memory.
using Kendo.Mvc.UI;
using System;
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

    public class DataSourceRequestAttribute : CustomModelBinderAttribute, IModelBinder
    {
        public override IModelBinder GetBinder() => this;

        /// <summary>
        /// Reads only page, pageSize and sort; Kendo's own binder also parses filter, group and
        /// aggregate into the request, which this stub ignores.
        /// </summary>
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
        public static object ToDataSourceResult<T>(this IEnumerable<T> rows, DataSourceRequest request)
        {
            var data = rows.ToList().AsEnumerable();
            // OrderBy is stable: sorting by the last field first leaves the first leading.
            foreach (var sort in (request.Sort ?? "").Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries).Reverse())
            {
                var property = typeof(T).GetProperty(sort.Split('-')[0]);
                Func<T, object> key = row => property.GetValue(row);
                data = sort.EndsWith("-desc") ? data.OrderByDescending(key) : data.OrderBy(key);
            }
            var page = request.PageSize > 0 ? data.Skip((Math.Max(request.Page, 1) - 1) * request.PageSize).Take(request.PageSize) : data;
            return new { Data = page.ToList(), Total = data.Count() };
        }
    }
}
