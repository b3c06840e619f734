/*
 * A component that renders nothing, and whose only content is an Authorize attribute requiring
 * authorization.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalroRix.Shared.Pages.FormPages
{
    [Authorize]
    public class _Imports : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }
    }
}
