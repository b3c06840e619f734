/*
 * Fullscreen map control with no options of its own; disposal unregisters it from its parent
 * through the base class, then releases and clears any JavaScript object reference.
 */
using Microsoft.JSInterop;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Component for FullscreenControl
    /// </summary>
    public class FullscreenControl : MapComponent
    {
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
