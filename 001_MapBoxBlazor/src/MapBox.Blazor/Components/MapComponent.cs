/*
 * Base class that links map components into a parent–child tree through Blazor rendering. Each
 * component cascades itself under the name "Parent", so every nested component receives it. On
 * initialization or through SetParentAsync, a component registers with that parent once, and a
 * private flag stops repeat registration. Subclasses override the register and unregister hooks to
 * track children such as popups, and disposal reverses the registration.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Base for all other mapbox components
    /// </summary>
    public class MapComponent : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Defines childcontent of mapbox component
        /// </summary>
        [Parameter]
        [JsonIgnore]
        public RenderFragment ChildContent { get; set; }
        /// <summary>
        /// Defines parent where object is added to in map
        /// </summary>
        [CascadingParameter(Name = "Parent"), JsonIgnore]
        public MapComponent? Parent { get; protected set; }
        /// <summary>
        /// Indicates whether a component is already added to a given map or not.
        /// </summary>
        [JsonIgnore]
        public bool IsAddedToMap { get; internal set; }
        /// <summary>
        /// True once this component has registered with its parent; it blocks duplicate
        /// RegisterChildComponentAsync calls and decides whether disposal must unregister.
        /// </summary>
        private bool _registered;
        internal virtual async Task SetParentAsync(MapComponent? parent)
        {
            Parent = parent;
            if (Parent is not null && !_registered)
            {
                await Parent.RegisterChildComponentAsync(this);
                _registered = true;
            }

            // Detaching with a null parent resets the flag, so a later non-null parent registers
            // this component again.
            if (Parent is null)
            {
                _registered = false;
            }
        }
        protected async override Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            if (Parent is not null && !_registered)
            {
                await Parent.RegisterChildComponentAsync(this);
                _registered = true;
            }
        }

        public virtual Task RegisterChildComponentAsync(MapComponent child)
        {
            _registered = true;
            return Task.CompletedTask;
        }

        public virtual Task UnregisterChildComponentAsync(MapComponent child)
        {
            child._registered = false;
            return Task.CompletedTask;
        }

        public virtual async ValueTask DisposeAsync()
        {
            // Unregisters only when a parent exists and registration happened, so disposing an
            // unattached component calls nothing.
            if (Parent is not null && _registered)
            {
                await Parent.UnregisterChildComponentAsync(this);
                _registered = false;
            }
        }
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<CascadingValue<MapComponent>>(0);
            __builder.AddAttribute(1, "Name", "Parent");
            // Passing this as the value makes this component the Parent of each child rendered in
            // ChildContent.
            __builder.AddAttribute(2, "Value", this);
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(4, ChildContent);
            }));
            __builder.CloseComponent();
        }
    }
}
