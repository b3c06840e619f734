using AlreMex.Components;
using Bunit;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace GalroRix.Tests;

public partial class JobTests
{
    [Fact] // 8: Add student (then the same student again, through "Add Another Student")
    public async Task Job08_AddStudent_AnsweredRulesAddTheStudentOnce()
    {
        // Returns the page and the AddStudentControl of the "add-student" dialog, once both of the
        // account's students are listed.
        var (page, add) = await MyStudentsDialogAsync<AddStudentControl>("add", "add-student");

        await AnswerRulesAsync(add, "100345", "2015-03-08", 11);
        add.WaitForAssertion(() => Assert.Contains(AppStrings.AddStudentFound, add.FindComponents<AddStudentStudentInformation>().Select(i => i.Instance.Title)));
        // The picker got "2015-03-08" through its JS callback and shows it as MM-dd-yyyy, so this
        // checks that the date format is converted both ways.
        Assert.Equal("03-08-2015", add.Find("renrira-datepicker").GetAttribute("value")); // the date of birth shows the date picked
        ClickButton(add, AppStrings.AddStudentAddStudent);
        add.WaitForAssertion(() => Assert.Contains(AppStrings.AddStudentStudentAdded, add.FindComponents<AddStudentStudentInformation>().Select(i => i.Instance.Title)));

        // Resets the control to its first rule for a new search.
        ClickButton(add, AppStrings.AddStudentAddAnother);
        add.WaitForAssertion(() => Assert.False(add.Find("renrira-datepicker").HasAttribute("value"))); // the date of birth is cleared with the other answers
        // The same answers now find a student who is already linked to this account, so the
        // control shows the StudentAlreadyAssociated error instead of a second found card.
        await AnswerRulesAsync(add, "100345", "2015-03-08", 11);
        add.WaitForAssertion(() => Assert.Equal(AppStrings.StudentAlreadyAssociated, add.FindComponent<AddStudentNotFoundError>().Find("[slot=title]").TextContent));

        ClickButton(add, "Cancel");
        // Closing the dialog reloads the cards, and the added student, Liam Johnson, is listed
        // once between the two students shown before.
        page.WaitForAssertion(() => Assert.Equal(["Emma Parker", "Liam Johnson", "Noah Parker"], StudentNames(page)));
    }

    [Fact] // 8: answers that match no student
    public async Task Job08_AddStudent_UnmatchedAnswersShowNoResults()
    {
        var (_, add) = await MyStudentsDialogAsync<AddStudentControl>("add", "add-student");

        await AnswerRulesAsync(add, "999999", "2015-03-08", 11);

        add.WaitForAssertion(() => Assert.Equal(AppStrings.NoResultsFoundTitle, add.FindComponent<AddStudentNotFoundError>().Find("[slot=title]").TextContent));
        Assert.Equal(AppStrings.AddStudentNoMatch, add.FindComponent<AddStudentNotFoundError>().Find("[slot=message]").TextContent);
        // When nothing matches, no Add Student button is offered.
        Assert.DoesNotContain(add.FindAll("renrira-button button"), b => b.TextContent.Trim() == AppStrings.AddStudentAddStudent);
    }

    [Fact] // 9: Share a student with two addresses, and find them listed when the dialog opens again
    public async Task Job09_ShareStudent_SharedAddressIsListedOnReopen()
    {
        var (page, share) = await MyStudentsDialogAsync<ShareStudentControl>("share", "share-student-all");

        // Ticks Noah's checkbox; Single also asserts that exactly one list item names him.
        share.FindAll("#sharestudent-control--student-list renrira-list-item").Single(i => i.TextContent.Contains("Noah Parker")).QuerySelector("input")!.Change(true);
        // Each address is typed and then added with the field's trailing icon button, one at a
        // time, before the share is sent.
        share.Find("#sharestudent-control--user-email-input").Input("grandma@example.com");
        share.Find("#sharestudent-control--user-email--input-trailing-icon-button--icon-button").Click();
        share.Find("#sharestudent-control--user-email-input").Input("grandpa@example.info"); // a top-level domain of four letters
        share.Find("#sharestudent-control--user-email--input-trailing-icon-button--icon-button").Click();
        share.Find("#sharestudent-control--share-button-btn").Click();
        page.WaitForAssertion(() => Assert.Contains(AppStrings.studentShareSuccess, Toasts()));

        // Reopening reuses the `share` component found before, which relies on the dialog's
        // control staying rendered between openings while it reloads its shares.
        await SelectActionAsync(page, "share");
        // The subtitle names the students shared with that address, so "(Noah)" shows the share
        // went to him.
        page.WaitForAssertion(() => Assert.Contains(share.FindAll("#sharestudent-control--email-list renrira-list-item"),
            i => i.QuerySelector(".tyl-list-item__title")!.TextContent == "grandma@example.com" && i.QuerySelector(".tyl-list-item__subtitle")!.TextContent.Contains("(Noah)")));
        Assert.Contains(share.FindAll("#sharestudent-control--email-list .tyl-list-item__title"), t => t.TextContent == "grandpa@example.info");
    }

    [Fact] // 9: the user's own address is refused
    public async Task Job09_ShareStudent_OwnAddressIsRefused()
    {
        var (_, share) = await MyStudentsDialogAsync<ShareStudentControl>("share", "share-student-all");

        share.FindAll("#sharestudent-control--student-list renrira-list-item").Single(i => i.TextContent.Contains("Noah Parker")).QuerySelector("input")!.Change(true);
        // This is the signed-in user's own address.
        share.Find("#sharestudent-control--user-email-input").Input("parent@example.com");
        share.Find("#sharestudent-control--user-email--input-trailing-icon-button--icon-button").Click();

        Assert.Equal(AppStrings.ValidationEmailEntrySameEmail, share.Find("renrira-inline-message[theme=danger]").TextContent.Trim());
        Assert.Equal(["coparent@example.com"], share.FindAll("#sharestudent-control--email-list .tyl-list-item__title").Select(t => t.TextContent));
    }

    [Fact] // 10: Opt a student out until a date
    public async Task Job10_OptOut_StudentShowsOptedOutUntilTheEndDate()
    {
        var (page, optOut) = await MyStudentsDialogAsync<OptOutStudentControl>("optout", "optout-student-all");
        // A week ahead, which is past the district's five-day minimum that the next test runs
        // into.
        var end = DateTime.Today.AddDays(7);

        await OptOutNoahUntilAsync(optOut, end);
        // Submit is only pressed after the verify checkbox is ticked.
        optOut.Find("#optout-control--verify-checkbox-input").Change(true);
        ClickButton(optOut, "Submit");

        page.WaitForAssertion(() => Assert.Contains(AppStrings.studentOptOutSuccess, Toasts()));
        // 1002 is Noah's student ID, and his card gets the opted-out badge.
        page.WaitForAssertion(() => Assert.Equal(AppStrings.OptedOut, page.Find("#student-optout-badge--1002").TextContent.Trim()));
        // A separate StudentInfo for the same student reads the saved opt-out back and shows the
        // end date as MM/dd/yyyy.
        var info = Render<StudentInfo>(p => p.Add(s => s.StudentId, 1002));
        Assert.Equal(string.Format(AppStrings.StudentOptOutMessageStudentOptedOutUntil, end.ToString("MM/dd/yyyy")), info.Find(".student-optout--messages > div").TextContent);
    }

    [Fact] // 10: an end date closer than the district's minimum period
    public async Task Job10_OptOut_EndDateTooSoonIsRefused()
    {
        var (_, optOut) = await MyStudentsDialogAsync<OptOutStudentControl>("optout", "optout-student-all");

        // Two days ahead is inside the five-day minimum.
        await OptOutNoahUntilAsync(optOut, DateTime.Today.AddDays(2));
        optOut.Find("#optout-control--verify-checkbox-input").Change(true);

        // The toast is already shown at this point, without pressing Submit.
        Assert.Contains("Opt out end date must be at least 5 days from today.", Toasts());
        Assert.True(optOut.FindAll("renrira-button button").Single(b => b.TextContent.Trim() == "Submit").HasAttribute("disabled"));
    }

    [Fact] // 11: Remove students
    public async Task Job11_RemoveStudent_TickedStudentIsRemoved()
    {
        var (page, remove) = await MyStudentsDialogAsync<RemoveStudentControl>("remove", "remove-student");
        // The button is looked up again on each use, so the disabled check reads the markup of the
        // latest render.
        var removeButton = () => remove.Find("renrira-button[type=danger] button");

        Assert.True(removeButton().HasAttribute("disabled"));
        // 1001 is Emma, the only student left unticked after this is Noah.
        remove.Find("#removestudent--1001--checkbox-input").Change(true);
        Assert.False(removeButton().HasAttribute("disabled"));
        removeButton().Click();

        page.WaitForAssertion(() => Assert.Equal(["Noah Parker"], StudentNames(page)));
    }

    [Fact] // 12: Student details
    public async Task Job12_StudentInfo_RoutesRidershipGateAndBack()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<StudentInfo>(p => p.Add(s => s.StudentId, 1001));

        // Distinct collapses route headers that repeat, leaving one AM and one PM route.
        cut.WaitForAssertion(() => Assert.Equal(["AM 12", "PM 12"], cut.FindAll(".studentdetails-routes-header-lbl").Select(l => l.TextContent).Distinct()));
        // Activates the third tab (index 2), as the tab bar's JS would when it is clicked.
        await cut.InvokeAsync(() => cut.FindComponent<RenriraTabBar>().Instance.JSActivateCallback(2));
        cut.WaitForAssertion(() => Assert.Contains(cut.FindComponents<InformationState>(), s => s.Instance.Title == AppStrings.RidershipNotAvailableTitle));

        cut.Find("#studentinfo-back-btn-btn").Click();
        cut.WaitForAssertion(() => Assert.Equal("http://localhost/mystudents", NavigationManager.Uri));
    }

    /// <summary>
    /// Resource names are passed with nameof and resolved through ResourceManager below, because
    /// InlineData can only hold constants.
    /// </summary>
    [Theory] // add-student error codes (the API's 400 body) the jobs above don't reach, and what they tell the user
    [InlineData("310", nameof(AppStrings.StudentAlreadyAssociated), nameof(AppStrings.AddStudentMaxAssociationLimit))]
    [InlineData("323", nameof(AppStrings.StudentAlreadyAssociated), nameof(AppStrings.AddStudentAlreadySharedToYou))]
    [InlineData("324", nameof(AppStrings.StudentUnavailable), nameof(AppStrings.StudentFoundInactive))]
    [InlineData("314", nameof(AppStrings.AddStudentUnableToAdd), nameof(AppStrings.AddStudentUnableToAddMessage))]
    public void AddStudentNotFoundError_ErrorCodeSetsTitleAndMessage(string errorCode, string title, string message)
    {
        // The code is passed as a string, in the same form as it comes in the API's 400 body.
        var cut = Render<AddStudentNotFoundError>(p => p.Add(e => e.ErrorCodeString, errorCode));

        Assert.Equal(AppStrings.ResourceManager.GetString(title), cut.Find("[slot=title]").TextContent);
        Assert.Equal(AppStrings.ResourceManager.GetString(message), cut.Find("[slot=message]").TextContent);
    }

    [Fact] // StudentService keeps the list for a minute; skipCache fetches it again
    public async Task StudentService_SecondCallWithinAMinuteIsCachedUnlessSkipped()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var students = Services.GetRequiredService<IStudentService>();
        // The first call fetches both students and caches them.
        Assert.Equal(2, (await students.GetMyStudentsAsync())!.Count);

        var district = Services.GetRequiredService<IDistrictInformationService>();
        // The student is removed through INetworkService directly, so StudentService's cache is
        // not updated.
        Assert.True((await Services.GetRequiredService<INetworkService>().RemoveStudentsAsync(1001, district.ProxyLocation)).IsSuccessStatusCode);

        // Still two students: within the minute the cached list is returned.
        Assert.Equal(2, (await students.GetMyStudentsAsync())!.Count);
        // skipCache goes back to the API, which now lists only Noah.
        Assert.Equal(["Noah"], (await students.GetMyStudentsAsync(skipCache: true))!.Select(s => s.FirstName));
    }

    /// <summary>
    /// My students, signed in as parent@example.com with its two students listed, and the dialog that an action of
    /// "Select action" opens (once the page has loaded the control and asked JS to open it).
    /// </summary>
    private async Task<(IRenderedComponent<MyStudents> Page, IRenderedComponent<T> Control)> MyStudentsDialogAsync<T>(string action, string dialog)
        where T : IComponent
    {
        // Every dialog test starts from this account and its two students.
        await SignInAsync("parent@example.com", "Parent#2024");
        var page = Render<MyStudents>();
        // Waiting for both cards means the page has loaded and its select can be used.
        page.WaitForAssertion(() => Assert.Equal(["Emma Parker", "Noah Parker"], StudentNames(page)));
        await SelectActionAsync(page, action);
        // The dialog counts as open once the page has asked JS to open it under this identifier.
        page.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations["window.alreMexInterop.renriraDialog.open"], i => (string)i.Arguments[0]! == dialog));
        await page.InvokeAsync(() => { }); // the action's handler ends its turn (its last render renews the dialog's event handlers)
        // The dialog's own control (the cards hold controls of their own).
        return (page, page.FindComponents<RenriraDialogTemplate>().Single(d => d.Instance.Identifier == dialog).FindComponent<T>());
    }

    /// <summary>
    /// Selects the action as the select's JS change event would, inside the renderer's dispatcher.
    /// </summary>
    private static Task SelectActionAsync(IRenderedComponent<MyStudents> page, string action) =>
        page.InvokeAsync(() => page.FindComponents<RenriraSelect<string>>().Single(s => s.Instance.Identifier == "mystudents-selectaction-ddbox").Instance.JSChangeCallback(action));

    /// <summary>The students' cards, by name.</summary>
    private static List<string> StudentNames(IRenderedComponent<MyStudents> page) =>
        [.. page.FindAll(".student-card-header--name-container").Select(n => $"{n.QuerySelector(".card-firstname-lbl")!.TextContent} {n.QuerySelector(".card-lastname-lbl")!.TextContent}")];

    /// <summary>
    /// Button text is trimmed of surrounding whitespace; if several buttons share the text, the
    /// first one in the markup is clicked.
    /// </summary>
    private static void ClickButton(IRenderedComponent<IComponent> cut, string text) =>
        cut.FindAll("renrira-button button").First(b => b.TextContent.Trim() == text).Click();

    /// <summary>Steps through Maple Valley's rules (Student ID, date of birth, school) with Next, as AssociationRuleInput shows them.</summary>
    private static async Task AnswerRulesAsync(IRenderedComponent<AddStudentControl> add, string studentId, string birthDate, int schoolId)
    {
        // The first rule's text field marks that the rules have loaded.
        add.WaitForElement("renrira-text-field input");
        await add.InvokeAsync(() => { }); // the page's action handler ends its turn after the rules load
        // The three rule inputs are collected once, and indexes 0, 1 and 2 are expected to stay
        // the ID, date and school rules while Next moves through them.
        var rules = add.FindComponents<AssociationRuleInput>();
        rules[0].Find("input").Input(studentId);
        ClickButton(add, "Next");
        // The date is given as yyyy-MM-dd, as the picker's JS reports it.
        await add.InvokeAsync(() => rules[1].FindComponent<RenriraDatePicker>().Instance.JSChangeCallback(birthDate));
        ClickButton(add, "Next");
        // 11 is the ID of the school chosen in the school select.
        await add.InvokeAsync(() => rules[2].FindComponent<RenriraSelect<int>>().Instance.JSChangeCallback(schoolId));
        ClickButton(add, "Next");
    }

    /// <summary>In the opt-out dialog: Noah to Opt Out, not indefinitely, until the given end date (picked on the date picker).</summary>
    private static async Task OptOutNoahUntilAsync(IRenderedComponent<OptOutStudentControl> optOut, DateTime end)
    {
        // Sets Noah's toggle (student 1002) to OPT_OUT.
        optOut.Find("#optout-control--student--optout-toggle-1002 renrira-button-toggle[value=OPT_OUT]").Click();
        // Unticking this box makes the opt-out last only until the end date set below.
        optOut.Find("#optout-control--student-list--checkbox-1002-input").Change(false);
        var picker = optOut.FindComponents<RenriraDatePicker>().Single(d => d.Instance.Identifier == "optout-control--student-list-enddate-1002");
        // The end date is sent as yyyy-MM-dd, as the picker's JS reports it.
        await optOut.InvokeAsync(() => picker.Instance.JSChangeCallback(end.ToString("yyyy-MM-dd")));
    }
}
