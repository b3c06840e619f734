/*
 * Navigation control whose three parameters choose pitch visualization (off by default) and the
 * compass and zoom buttons (both on by default). Disposal unregisters it from its parent, then
 * releases and clears any JavaScript object reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Component for NavigationControl
    /// </summary>
    public class NavigationControl : MapComponent
    {
        [Parameter]
        public bool VisualizePitch { get; set; }
        [Parameter]
        public bool ShowCompass { get; set; } = true;
        [Parameter]
        public bool ShowZoom { get; set; } = true;

        internal IJSObjectReference? JsObjectReference { get; set; }
        public override async ValueTask DisposeAsync()
        {
            await base.DisposeAsync();
            if (JsObjectReference is not null)
            {
                await JsObjectReference.DisposeAsync();
            }

            JsObjectReference = null;
        }
    }
}
