using Bunit;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Pages;
using Microsoft.Extensions.DependencyInjection;

namespace GalroRix.Tests;

// One test per job a user does (JobNN_...), each through the client's own code against the API stand-in (JobContext).
[Collection(SharedServiceProvider)]
public partial class JobTests : JobContext
{
    [Fact] // 7: My students, signed in after another user's Log Out, whose late student fetch cached that user's list again
    public async Task Job07_MyStudents_ShowsTheSignedInUsersStudentsAsCards()
    {
        // Another user's list is seeded under the cached-students key before sign-in, with fifteen
        // minutes to live. The page must not show it.
        await Services.GetRequiredService<ISimpleSettings>().SaveItem<IList<MyRideStudent>>("CURRENT_STUDENTS",
            [new MyRideStudent { StudentId = 2001, FirstName = "Mia", LastName = "Parker", RunInfo = [] }], TimeSpan.FromMinutes(15));

        // The whole app is rendered and signed in, not just the page.
        var app = await StartSignedInAsync("coparent@example.com", "CoParent#2024");

        // Only the signed-in user's one student is shown, and the seeded student never appears.
        app.WaitForAssertion(() => Assert.Equal(["Emma Parker"], StudentNames(app.FindComponent<MyStudents>())));
    }

    [Fact] // 13: Bus location, behind the licence gate
    public async Task Job13_BusLocation_UnlicensedScreenLeadsBackToMyStudents()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        // For this user, BusLocation renders the Unlicensed gate instead of the map.
        var gate = Render<BusLocation>().FindComponent<Unlicensed>();

        // The title, message and button are compared in document order.
        Assert.Equal([AppStrings.UnlicensedTitle, AppStrings.UnlicensedMessage, AppStrings.UnlicensedButton],
            gate.FindAll("[slot=title], [slot=message], renrira-button").Select(e => e.TextContent.Trim()));
        gate.Find("renrira-button button").Click();
        Assert.Equal("http://localhost/mystudents", NavigationManager.Uri);
    }

    [Fact] // 20: Release notes
    public async Task Job20_ReleaseNotes_ShowsEachVersionsMarkdownAsHtml()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<ReleaseNotes>();

        // The versions are listed newest first.
        cut.WaitForAssertion(() => Assert.Equal(["2.4.1", "2.4.0", "2.3.0"], cut.FindAll(".releasenotes--notes-header-version-lbl").Select(v => v.TextContent)));
        Assert.Equal("Two-step sign-in", cut.Find(".releasenotes--notes-content-div strong").TextContent);
        Assert.Equal("Fixes", cut.Find(".releasenotes--notes-content-div h3").TextContent);
    }
}
