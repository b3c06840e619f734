/*
 * Backs the landing testimonials section for authorized users; its only member is an injected
 * AppStrings localizer available to the component's markup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components.LandingComponents
{
    [Authorize]
    public partial class LandingTestimonials : ComponentBase
    {
        #region --- Properties ---
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = default!;
        #endregion
    }
}
