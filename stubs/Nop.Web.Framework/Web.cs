// Stand-in for nopCommerce's Nop.Data.Migrations, Nop.Web.Framework and Nop.Web catalog models:
// the attributes, base classes and tag helper that the plugin's code and views use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Routing;
using Nop.Services.Localization;
using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Data.Migrations
{
    public enum MigrationProcessType
    {
        Update = 10
    }

    /// <summary>
    /// The timestamp "yyyy/MM/dd HH:mm:ss:fffffff" becomes the migration's version, so it orders them.
    /// </summary>
    public class NopMigrationAttribute : FluentMigrator.MigrationAttribute
    {
        public NopMigrationAttribute(string dateTime, string description, MigrationProcessType targetMigrationProcess)
            : base(DateTime.ParseExact(dateTime, "yyyy/MM/dd HH:mm:ss:fffffff", CultureInfo.InvariantCulture).Ticks, description)
        {
            TargetMigrationProcess = targetMigrationProcess;
        }

        public MigrationProcessType TargetMigrationProcess { get; }
    }
}

namespace Nop.Web.Framework
{
    public static class AreaNames
    {
        public const string ADMIN = "Admin";
    }
}

namespace Nop.Web.Framework.Components
{
    public abstract class NopViewComponent : ViewComponent
    {
    }
}

namespace Nop.Web.Framework.Controllers
{
    public abstract class BasePaymentController : Controller
    {
    }
}

namespace Nop.Web.Framework.Mvc.Filters
{
    /// <summary>
    /// Marks admin-only actions. The stand-in host has no sign-in, so it lets every visitor through.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class AuthorizeAdminAttribute : Attribute
    {
    }
}

namespace Nop.Web.Framework.Mvc.Routing
{
    public interface IRouteProvider
    {
        void RegisterRoutes(IEndpointRouteBuilder endpointRouteBuilder);
        int Priority { get; }
    }
}

namespace Nop.Web.Framework.Models
{
    public record BaseNopModel
    {
        public Dictionary<string, string> CustomProperties { get; set; } = new();
    }
}

namespace Nop.Web.Framework.Mvc.ModelBinding
{
    /// <summary>
    /// Names the locale resource that labels a model property; its hint is the same key plus ".Hint".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NopResourceDisplayNameAttribute : Attribute
    {
        public NopResourceDisplayNameAttribute(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        public string ResourceKey { get; }
    }
}

namespace Nop.Web.Framework.TagHelpers.Admin
{
    /// <summary>
    /// &lt;nop-label asp-for="..." /&gt;: a label with the property's locale text and its hint as title.
    /// </summary>
    [HtmlTargetElement("nop-label", Attributes = "asp-for", TagStructure = TagStructure.WithoutEndTag)]
    public class NopLabelTagHelper : TagHelper
    {
        private readonly ILocalizationService _localizationService;

        public NopLabelTagHelper(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        [HtmlAttributeName("asp-for")]
        public ModelExpression For { get; set; }

        public override async Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "label";
            output.TagMode = TagMode.StartTagAndEndTag;
            output.Attributes.SetAttribute("for", For.Name);
            var resourceKey = (For.Metadata as DefaultModelMetadata)?.Attributes.PropertyAttributes?
                .OfType<NopResourceDisplayNameAttribute>().FirstOrDefault()?.ResourceKey;
            if (resourceKey == null)
            {
                output.Content.SetContent(For.Metadata.GetDisplayName());
                return;
            }
            output.Content.SetContent(await _localizationService.GetResourceAsync(resourceKey));
            output.Attributes.SetAttribute("title", await _localizationService.GetResourceAsync(resourceKey + ".Hint"));
        }
    }
}

namespace Nop.Web.Models.Catalog
{
    public record ProductPriceModel
    {
        public decimal? PriceValue { get; set; }
    }

    public record ProductOverviewModel : BaseNopModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ProductPriceModel ProductPrice { get; set; } = new();
    }

    public record ProductDetailsModel : BaseNopModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ProductPriceModel ProductPrice { get; set; } = new();
    }
}
