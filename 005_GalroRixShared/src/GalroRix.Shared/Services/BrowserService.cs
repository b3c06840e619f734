/*
 * Gives components the browser window size through a JavaScript call, and owns a JavaScript module
 * that is imported lazily and released on disposal.
 */
using Microsoft.JSInterop;
using GalroRix.Shared.Interfaces;
using System;
using System.Threading.Tasks;

namespace GalroRix.Shared.Services;

public class BrowserService : IBrowserService, IAsyncDisposable
{
    private readonly Lazy<Task<IJSObjectReference>> moduleTask;
    private readonly IJSRuntime jSRuntime;

    public BrowserService(IJSRuntime jsRuntime)
    {
        this.jSRuntime = jsRuntime;
        // Lazy defers the module import until Value is first read, then caches that one task.
        moduleTask = new(() => jsRuntime.InvokeAsync<IJSObjectReference>(
            "import", "./js/BrowserService.js").AsTask());
    }

    public ValueTask<BrowserDimension> GetDimensions()
    {
        return jSRuntime.InvokeAsync<BrowserDimension>("getDimensions");
    }

    public async ValueTask DisposeAsync()
    {
        // Skips disposal when the module was never requested, so disposing does not trigger an
        // import.
        if (moduleTask.IsValueCreated)
        {
            var module = await moduleTask.Value;
            await module.DisposeAsync();
        }
    }
}

public class BrowserDimension
{
    public int Width { get; set; }
    public int Height { get; set; }
}
