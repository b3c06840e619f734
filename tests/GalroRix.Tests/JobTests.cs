using Bunit;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Pages;

namespace GalroRix.Tests;

// One test per job a user does (JobNN_...), each through the client's own code against the API stand-in (JobContext).
[Collection(SharedServiceProvider)]
public partial class JobTests : JobContext
{
    [Fact] // 7: My students
    public async Task Job07_MyStudents_ShowsTheParentsStudentsAsCards()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<MyStudents>();

        cut.WaitForAssertion(() => Assert.Equal(["Emma Parker", "Noah Parker"],
            cut.FindAll(".student-card-header--name-container").Select(n => $"{n.QuerySelector(".card-firstname-lbl")!.TextContent} {n.QuerySelector(".card-lastname-lbl")!.TextContent}")));
    }

    [Fact] // 13: Bus location, behind the licence gate
    public async Task Job13_BusLocation_UnlicensedScreenLeadsBackToMyStudents()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var gate = Render<BusLocation>().FindComponent<Unlicensed>();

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

        cut.WaitForAssertion(() => Assert.Equal(["2.4.1", "2.4.0", "2.3.0"], cut.FindAll(".releasenotes--notes-header-version-lbl").Select(v => v.TextContent)));
        Assert.Equal("Two-step sign-in", cut.Find(".releasenotes--notes-content-div strong").TextContent);
        Assert.Equal("Fixes", cut.Find(".releasenotes--notes-content-div h3").TextContent);
    }
}
