/*
 * Renders a localized link that moves keyboard focus to the page element with id "content". Its
 * inline click script stops the browser from following the link's href.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components
{
    [Authorize]
    public class SkipToMainContent : ComponentBase
    {
        [Inject]
        private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "class", "skip-to-content-link forge-typography--body1");
            builder.AddAttribute(2, "href", "/");
            // preventDefault keeps the browser from navigating to "/", so the only effect of
            // activating the link is the focus call on the element with id "content".
            builder.AddAttribute(3, "onclick", "event.preventDefault(); document.getElementById('content').focus();");
            builder.AddAttribute(4, "b-1kq5ukge4u");
            builder.AddContent(5, Loc["SkipToMainContent"].Value);
            builder.CloseElement();
        }
    }
}
