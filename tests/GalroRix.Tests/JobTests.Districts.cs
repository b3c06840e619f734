using AlreMex.Components;
using Bunit;
using GalroRix.Resources;
using GalroRix.Shared;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Pages;
using Microsoft.Extensions.DependencyInjection;

namespace GalroRix.Tests;

public partial class JobTests
{
    /// <summary>
    /// The tests rely on these two districts behaving differently for the signed-in parent:
    /// CedarCreek can be switched to, while Riverside is refused with no access. The public form
    /// and search tests also pass CedarCreek in their query strings.
    /// </summary>
    private const string CedarCreek = "8a6d2f90-1b3c-4d5e-8f7a-9b0c1d2e3f62", Riverside = "c5e4d3b2-a190-4f8e-b7d6-c5b4a3928171";

    [Fact] // 4: Find and join a district, from the sign-in of a user without one to My Students
    public async Task Job04_SelectDistrict_JoinsTheDistrictFoundAndEndsOnMyStudents()
    {
        await StartSigningInAsync("newparent@example.com", "Welcome#2024");
        // This is only checked on the first sign-in. The app is then started signed in, and the
        // district page is awaited in it.
        WaitFor(() => Assert.Equal("http://localhost/selectdistrict", NavigationManager.Uri)); // MainLayout: no district in the token, and no sign-in page
        var app = await StartSignedInAsync("newparent@example.com", "Welcome#2024");
        var cut = app.WaitForComponent<SelectDistrict>();

        // "riv" is only part of the name, so this also checks that the search matches on part of a
        // name.
        JoinDistrict(cut, "riv", "Riverside");

        // The join alone does not put the district in the token, which is why the page says it is
        // still adding. Only the sign-in below brings My Students.
        cut.WaitForAssertion(() => Assert.Equal(AppStrings.seldistStillAddingTitle, cut.FindComponent<InformationState>().Instance.Title));
        await SignInAsync("newparent@example.com", "Welcome#2024"); // the token renewed after the join holds Riverside
        app.WaitForComponent<FindStudentWarning>(); // My Students, with no student yet
        Assert.Equal("http://localhost/mystudents", NavigationManager.Uri);
    }

    [Fact] // 4: joining a district the user is already in (409)
    public async Task Job04_SelectDistrict_AlreadyInTheDistrictIsSaidOnThePage()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<SelectDistrict>();

        JoinDistrict(cut, "maple", "Maple Valley School District");

        // A 409 is shown inline on the same page, not as an information state, so the user can
        // pick another district.
        cut.WaitForAssertion(() => Assert.Equal(AppStrings.AlreadyInDistrictError, cut.FindComponent<RenriraInlineMessage>().Instance.Message));
    }

    [Fact] // 5: Change district
    public async Task Job05_ChangeDistrict_SwitchesToTheOtherDistrictAndOpensMyStudents()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        Render<ChangeDistrict>(p => p.Add(c => c.DistrictId, CedarCreek));

        WaitFor(() => Assert.Equal("http://localhost/mystudents", NavigationManager.Uri));
        // Contains rather than Equal: the stored value only needs to hold the id somewhere in it.
        Assert.Contains(CedarCreek, LocalStorage["selected_district"]);
        Assert.Equal("Cedar Creek Unified School District", Services.GetRequiredService<IDistrictInformationService>().DistrictInformation?.DistrictName);
    }

    [Fact] // 5: a district the user doesn't belong to
    public async Task Job05_ChangeDistrict_ToADistrictNotJoinedSaysNoAccess()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<ChangeDistrict>(p => p.Add(c => c.DistrictId, Riverside));

        cut.WaitForAssertion(() => Assert.Equal(AppStrings.ChangeDistrictNoAccessTitle, cut.FindComponent<InformationState>().Instance.Title));
        // A refused change must store nothing. Otherwise the next start would open a district the
        // user cannot reach.
        Assert.False(LocalStorage.ContainsKey("selected_district"));
    }

    [Fact] // 5: Leave district from the menu
    public async Task Job05_NavMenu_LeaveDistrictConfirmedLandsOnMyStudentsInTheOtherDistrict()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<NavMenu>();
        cut.WaitForElement("#hamburger-leavedistrict-item").Click();
        // Leaving only asks for confirmation first. Nothing is left until Yes is pressed in that
        // dialog.
        WaitFor(() => Assert.Equal("confirm-leaving", JSInterop.VerifyInvoke("window.alreMexInterop.renriraDialog.open").Arguments[0]));

        // The dialog's buttons share one component type, so Yes is told apart by its text.
        cut.FindComponents<RenriraButton>().Single(b => b.Find("button").TextContent.Trim() == AppStrings.YesImSure).Find("button").Click();
        var districts = Services.GetRequiredService<IDistrictInformationService>();
        WaitFor(() => Assert.Null(districts.DistrictInformation)); // left: the district's information is cleared
        await SignInAsync("parent@example.com", "Parent#2024"); // the renewed token, without Maple Valley
        WaitFor(() => Assert.Equal("http://localhost/mystudents", NavigationManager.Uri)); // not /selectdistrict: Cedar Creek remains
    }

    [Fact] // 6: the menu shows what the district allows
    public async Task Job06_NavMenu_MapleValleyHasFormsAndMessagesButNoBusLocation()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<NavMenu>();

        cut.WaitForElement("#hamburger-messagecenter-item");
        Assert.NotNull(cut.Find("#hamburger-forms-item"));
        Assert.Empty(cut.FindAll("#hamburger-buslocation-item")); // StopEnabled is off (unlicensed)
        Assert.Equal("Maple Valley School District", cut.Find("#hamburger-header-districtname").TextContent);
    }

    [Fact] // 6: a dismissed district message stays dismissed, until the district has a new one
    public async Task Job06_DistrictMessageBanner_DismissedMessageStaysDismissed()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var message = Services.GetRequiredService<IDistrictInformationService>().DistrictInformation!.DistrictMessage;
        var banner = Render<DistrictMessageBanner>(p => p.Add(b => b.DistrictMessageToPrompt, message));
        // A message never dismissed before shows undismissed.
        Assert.False(banner.Find("renrira-banner").HasAttribute("dismissed"));

        // The web component reports the dismissal through this JS callback. It is invoked on the
        // renderer's dispatcher, as the browser would.
        await banner.InvokeAsync(() => banner.FindComponent<RenriraBanner>().Instance.JSDismissedCallback());
        WaitFor(() => Assert.True(LocalStorage.ContainsKey("DISTRICT_BANNER_DISMISSED")));

        // A fresh render reads the dismissal back from local storage, not from component state.
        var again = Render<DistrictMessageBanner>(p => p.Add(b => b.DistrictMessageToPrompt, message));
        again.WaitForAssertion(() => Assert.True(again.Find("renrira-banner").HasAttribute("dismissed")));

        // The stored dismissal belongs to one message: a different text must show again.
        again.Render(p => p.Add(b => b.DistrictMessageToPrompt, "Buses run on time again.")); // a new message shows
        again.WaitForAssertion(() => Assert.False(again.Find("renrira-banner").HasAttribute("dismissed")));
    }

    [Fact] // 6: About (the menu's About button opens its dialog)
    public async Task Job06_NavMenu_AboutShowsTheVersionsAndTheDistrictContact()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<NavMenu>();
        cut.Find("#hamburger-about-btn-btn").Click();
        WaitFor(() => Assert.Equal("about-information", JSInterop.VerifyInvoke("window.alreMexInterop.renriraDialog.open").Arguments[0]));

        var about = cut.FindComponent<AboutInformation>();
        // Both versions sit in one container, the app's at index 0 and the API's at index 1.
        string[] Versions() => [.. about.FindAll("#aboutinformation--version-container span[slot=value]").Select(v => v.TextContent)];
        // The API version arrives by request after render, so this is awaited. The app version
        // below is there at once.
        about.WaitForAssertion(() => Assert.Equal("2.4.1+7c3e9f", Versions()[1])); // the API's
        // StartsWith, because the app version may carry a build suffix after the number.
        Assert.StartsWith("2.0.0", Versions()[0]); // the app's
        Assert.Contains("Maple Valley Transportation Office", about.Markup);
        Assert.Contains("Email us at transportation@maplevalley.example", about.Markup);
        Assert.Contains("(217) 555-0142", about.Markup);
    }

    /// <summary>Types a keyword into the district search, picks the district found by its name and presses Select.</summary>
    private static void JoinDistrict(IRenderedComponent<SelectDistrict> cut, string keyword, string district)
    {
        cut.Find("#selectdistrict-districtname-txtbox-input").Input(keyword);
        // Results arrive after the typed text is searched. The lookup and click are retried until
        // exactly one item holds the name; Single fails while zero or several match.
        cut.WaitForAssertion(() => cut.FindAll(".selectdistrict-item").Single(i => i.QuerySelector(".selectdistrict-item-name-div")!.TextContent.Contains(district)).Click());
        // Select stays disabled until a district is picked, so the test waits for the enabled
        // button before clicking.
        cut.WaitForElement("#selectdistrict-select-btn-btn:not([disabled])").Click();
    }

    /// <summary>Waits for what a page does on other threads after it was rendered.</summary>
    private void WaitFor(Action assertion)
    {
        // Polls every 50 ms until DefaultWaitTimeout has passed; with a 1 s timeout that is about
        // 20 tries. This is used for the navigation URI and services, which have no rendered
        // markup for WaitForAssertion to retry on.
        var deadline = DateTime.UtcNow + DefaultWaitTimeout;
        while (true)
        {
            try
            {
                assertion();
                return;
            }
            catch (Exception) when (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(50);
            }
        }
    }
}
