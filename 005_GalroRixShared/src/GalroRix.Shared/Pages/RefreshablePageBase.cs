/*
 * Each page built on this base records itself in the static Current field when constructed, so the
 * newest instance is reachable.
 */
using Microsoft.AspNetCore.Components;

namespace GalroRix.Shared.Pages
{
    public abstract class RefreshablePageBase : ComponentBase
    {
        public static RefreshablePageBase Current;

        [Inject] public NavigationManager NavigationManager { get; set; } = null!;

        protected RefreshablePageBase()
        {
            Current = this;
        }
    }
}
