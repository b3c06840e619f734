using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components;

[Authorize]
public class CopyrightInformation : ComponentBase
{
    [Inject] private IStringLocalizer<AppStrings> Loc { get; set; }
    [Inject] private TimeProvider TimeProvider { get; set; }
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "p");
        __builder.AddAttribute(1, "class", "tyl-typography--caption tyl-color-text-primary footer-copyright-lbl");
        __builder.AddMarkupContent(2, "\n    © ");
        // The year is taken in UTC, so around the new year it can differ from the user's local
        // year for a few hours.
        __builder.AddContent(3, TimeProvider.GetUtcNow().Year);
        __builder.AddContent(4, " - ");
        // IStringLocalizer renders the localized value for the key, or the key text itself when no
        // entry exists.
        __builder.AddContent(5, Loc["RenreRo"]);
        __builder.AddContent(6, ". ");
        __builder.AddContent(7, Loc["aboutAllRightsReserved"]);
        __builder.AddContent(8, " - ");
        __builder.AddContent(9, Loc["DesignedWithForge"]);
        // In a dark color scheme, the style rule below inverts this icon's colors.
        __builder.AddMarkupContent(10, " <img class=\"forge-icon\" src=\"https://cdn.forge.tylertech.com/v1/icons/svg/custom/forge_logo.svg\" height=\"20\" width=\"20\" alt=\"Forge Logo\">");
        __builder.CloseElement();
        __builder.AddMarkupContent(11, "\n\n");
        __builder.AddMarkupContent(12, "<style>\n    .footer-copyright-lbl{\n        color: var(--mdc-theme-text-primary-on-background);\n        background-color: var(--mdc-theme-surface);\n    }\n    \n    @media (prefers-color-scheme: dark) {\n        .forge-icon {\n            filter: invert(1);\n        }\n    }\n    \n    .forge-icon {\n        vertical-align: middle;\n    }\n</style>");
    }
}
