using System.Collections.Concurrent;
using AlreMex.Components;
using Bunit;
using GalroRix.Resources;
using GalroRix.Shared.Pages;
using MapBox.Blazor;
using MapBox.Blazor.Components;
using MapBox.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.JSInterop;

namespace GalroRix.Tests;

public partial class JobTests
{
    [Fact] // 21: Search landing
    public async Task Job21_SearchLanding_ButtonsOpenSchoolAndTransportationSearch()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<SearchLanding>();

        cut.Find("#schoollanding-schoolsearch-btn-btn").Click();
        Assert.Equal("http://localhost/schoolsearch", NavigationManager.Uri);
        cut.Find("#schoollanding-transsearch-btn-btn").Click();
        Assert.Equal("http://localhost/transportationsearch", NavigationManager.Uri);
    }

    [Fact] // 22: School search, anonymous, with the error of a search before an address is picked
    public async Task Job22_SchoolSearch_FindsTheSchoolForAnAddressAndGrade()
    {
        NavigationManager.NavigateTo($"/schoolsearch?District={CedarCreek}");
        var cut = Render<SchoolSearch>();
        // Searching before an address is picked must only show an error.
        await cut.WaitForElement("#schoolsearch--search-button-btn").ClickAsync(new());
        Assert.Equal(AppStrings.SchoolSearchValidSearch, cut.Find("#schoolsearch--error-message > div").TextContent);

        // The typed text is expected to give exactly one suggestion; PickAddressAsync asserts it.
        await PickAddressAsync(cut, "23 Elm", "23 Elm St, Cedar Creek, IL 62711");
        await PickAsync(cut, "Grade", "Grade 6");
        await cut.Find("#schoolsearch--search-button-btn").ClickAsync(new());

        cut.WaitForAssertion(() => Assert.Equal(["Cedar Creek Middle"], cut.FindAll("#schoolsearch--result-grid h2").Select(h => h.TextContent)));
        Assert.Equal(AppStrings.SchoolSearchWalkerWarning, cut.Find("#schoolsearch--result-grid renrira-inline-message > div").TextContent);
        Assert.Empty(cut.FindAll("#schoolsearch--error-message"));
    }

    [Fact] // 23: Transportation search, anonymous: runs listed and drawn on the map, with the error of a search without a grade
    public async Task Job23_TransportationSearch_ListsAndDrawsTheRunsNearAnAddress()
    {
        // The map's JS module: GL is supported, the map is created loaded, markers answer with JS objects (their popups are read from them).
        var mapbox = JSInterop.SetupModule("./_content/MapBox.Blazor/mapboxJsInterop.js");
        mapbox.Setup<bool>("isMapboxGlSupported").SetResult(true);
        // addMarker answers with a module, that is a JS object, because the page reads the
        // marker's popup from it.
        mapbox.SetupModule(i => i.Identifier == "addMarker");
        var map = mapbox.SetupModule(i => i.Identifier == "createMap");
        map.Setup<bool>("loaded").SetResult(true);
        // This must run before rendering, so that the page's first requests are counted too.
        var requests = LogApiRequests();

        NavigationManager.NavigateTo($"/transportationsearch?District={CedarCreek}");
        var cut = Render<TransportationSearch>();
        await MapLoadsAsync(cut, mapbox);
        await PickAddressAsync(cut, "412 Birch", "412 Birch Ln, Cedar Creek, IL 62711");
        // The page loads its grades and programs again once it has checked the district: a grade picked before is reset.
        cut.WaitForState(() => requests.Count(r => r == "/api/program") == 2);
        await cut.Find("#transsearch--filter-search-button-btn").ClickAsync(new());
        // The toast text is the second argument of the show call.
        Assert.Equal("Please select a grade", JSInterop.Invocations["alreMexInterop.renriraToast.show"].Last().Arguments[1]);

        await PickAsync(cut, "Grade", "Kindergarten");
        await cut.Find("#transsearch--filter-search-button-btn").ClickAsync(new());

        cut.WaitForAssertion(() => Assert.Equal(["2 run(s) for Cedar Creek Elementary (100 School St, Cedar Creek, IL 62711)"],
            cut.FindAll(".transsearch--results-header").Select(h => h.TextContent)));
        // One line layer is added per run listed, in the same order as the results.
        Assert.Equal(["run-601-1", "run-602-1"], map.Invocations["addLayer"].Select(i => ((MapBoxLayer<MapBoxFeature<MapBoxLineString>, MapBoxLayerLineLayout>)i.Arguments[0]!).Id));

        // One run shown on the map, then a new search: its runs are listed unfiltered again.
        ClickButton(cut, AppStrings.transSearchShowOnMap);
        // With one run shown on the map, the results list is hidden.
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".transsearch--results-header")));
        await cut.Find("#transsearch--filter-search-button-btn").ClickAsync(new());
        // The new search lists the runs again, without the filtered warning.
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".transsearch--results-header")));
        Assert.Empty(cut.FindAll("#transsearch-warn-filtered-lbl"));
        await DisposeAsync(); // the map's MapBoxJsInterop service is only IAsyncDisposable
    }

    /// <summary>Once the map is created, tells MapBoxJsInterop it has loaded, as the map module does on mapbox-gl's load event.</summary>
    private static async Task MapLoadsAsync(IRenderedComponent<IComponent> cut, BunitJSModuleInterop mapbox)
    {
        // createMap's arguments hold the map's id at index 0 and the .NET reference at index 3,
        // which is used to report the load back.
        cut.WaitForAssertion(() => Assert.Single(mapbox.Invocations["createMap"]));
        var created = mapbox.Invocations["createMap"][0].Arguments;
        // This runs on the renderer's dispatcher, as the JS callback would.
        await cut.InvokeAsync(() => ((DotNetObjectReference<MapBoxJsInterop>)created[3]!).Value.OnMapLoaded((string)created[0]!));
    }

    /// <summary>Types into the address field and picks the suggestion, as renrira-autocomplete asks .NET for options and reports the pick.</summary>
    private static async Task PickAddressAsync(IRenderedComponent<IComponent> cut, string typed, string address)
    {
        cut.WaitForElement("renrira-autocomplete");
        var autocomplete = cut.FindComponent<RenriraAutoComplete<string>>().Instance;
        List<AlreMex.Option<string>> options = [];
        // JSFilter must run on the renderer's dispatcher, so its result is carried out through the
        // captured list.
        await cut.InvokeAsync(async () => options = await autocomplete.JSFilter(typed, null!));

        // Exactly one suggestion is expected, and it is the one picked.
        Assert.Equal([address], options.Select(o => o.Label));
        await cut.InvokeAsync(() => autocomplete.JSChangeCallback(options[0].Value));
    }

    /// <summary>Picks an option of a renrira-select by their labels, once its options are loaded, as the select reports a pick.</summary>
    private static async Task PickAsync(IRenderedComponent<IComponent> cut, string select, string option)
    {
        RenriraSelect<int> list = null!;
        // The select is found again on every try, because its options load after render. The
        // instance kept is the one whose options passed.
        cut.WaitForAssertion(() => Assert.Contains((list = cut.FindComponents<RenriraSelect<int>>().Single(s => s.Instance.Label == select).Instance).Options, o => o.Label == option));
        await cut.InvokeAsync(() => list.JSChangeCallback(list.Options.Single(o => o.Label == option).Value));
    }

    /// <summary>The paths of the requests the client sends to the API, logged from now on.</summary>
    private ConcurrentQueue<string> LogApiRequests()
    {
        var paths = new ConcurrentQueue<string>();
        // ConfigureAll applies to every named client, but only to handlers the factory builds
        // after this call.
        Services.ConfigureAll<HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.AdditionalHandlers.Add(new RequestLog(paths))));
        return paths;
    }

    private sealed class RequestLog(ConcurrentQueue<string> paths) : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Only the path is kept, without the query string, so requests are counted by path.
            paths.Enqueue(request.RequestUri!.AbsolutePath);
            // The request is passed on unchanged, so the logging does not alter what the API
            // receives.
            return base.SendAsync(request, cancellationToken);
        }
    }
}
