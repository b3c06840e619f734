/*
 * Tests for the forms pages: a signed-in parent submitting a form, an anonymous visitor answering
 * a public form, closed and unknown public forms, the not-found page, and a saved response. Each
 * test drives FormPageControl the way the browser would, either through the components' JS
 * callbacks run on the renderer's dispatcher or through DOM events on the rendered markup. Results
 * are read back from the page and from IFormService, whose response list shows whether anything
 * was posted. Submit, Radio and LabelValues are the shared steps, and RenderPublicForm sets the
 * URL before rendering so the page can see its district.
 */
using AlreMex.Components;
using Bunit;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Components.FormComponents;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using FormNotFound = GalroRix.Shared.Pages.FormPages.FormNotFound;
using FormResponsePage = GalroRix.Shared.Pages.FormPages.FormResponse;
using PublicFormPage = GalroRix.Shared.Pages.FormPages.Form;

namespace GalroRix.Tests;

public partial class JobTests
{

    /// <summary>
    /// The form is submitted three times, and only the third submit should post anything: first
    /// with nothing filled in, then with every field filled in but no student, and finally with
    /// Emma Parker ticked.
    /// </summary>
    [Fact] // 15: Forms; a form is sent only once its required fields and a student are filled in
    public async Task Job15_Forms_FilledFormForAStudentIsSubmitted()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var forms = Services.GetRequiredService<IFormService>();
        var cut = Render<Forms>();
        cut.WaitForElement("#forms-list--form-301").Click(); // Transportation Change Request
        var form = cut.WaitForComponent<FormPageControl>();

        Submit(form);
        // With nothing filled in, the first Submit raises exactly one toast, the required-fields
        // message, and nothing else.
        cut.WaitForAssertion(() => Assert.Equal([AppStrings.FormPageControlPleaseFillRequiredFields], Toasts()));

        // The select and date picker are set through their JS change callbacks, as the web
        // components report a pick, and run through InvokeAsync so they execute on the renderer's
        // dispatcher.
        await form.InvokeAsync(() => form.FindComponent<RenriraSelect<string>>().Instance.JSChangeCallback("stop"));
        await form.InvokeAsync(() => form.FindComponent<RenriraDatePicker>().Instance.JSChangeCallback("2025-09-01"));
        Radio(form, "Morning");
        form.Find("textarea").Input("Please pick Emma up at Oak St & 3rd Ave.");
        Submit(form);
        // The latest toast ([^1]) is checked because the required-fields toast from the first
        // Submit may still be listed.
        cut.WaitForAssertion(() => Assert.Equal(AppStrings.FormPageControlPleaseSelectAtleastOneStudent, Toasts()[^1]));
        // Response 401 is still the only one, so the second Submit posted nothing.
        Assert.Equal([401], (await forms.GetFormResponsesAsync(true)).Select(r => r.FormResponseId)); // nothing posted

        // A student is ticked by raising a change event on the input of the list item that holds
        // the name.
        form.FindAll("#form-page-control--student-list renrira-list-item").Single(i => i.TextContent.Contains("Emma Parker")).QuerySelector("input")!.Change(true);
        Submit(form);

        cut.WaitForAssertion(() => Assert.Contains(cut.FindComponents<InformationState>(), s => s.Instance.Title == AppStrings.FormPageControlThankYou));
        // Assert.Single with a predicate: there must be exactly one response for form 301, and it
        // is the one just sent.
        var sent = Assert.Single(await forms.GetFormResponsesAsync(true), r => r.FormId == 301);
        Assert.Equal("Emma Parker", sent.Student?.FullName);
    }

    [Fact] // 16: Public form, answered without signing in; the thank-you page shows the answers picked
    public async Task Job16_PublicForm_AnonymousAnswerIsThankedAndShownBack()
    {
        // No SignInAsync is called here, so the form is answered anonymously.
        var cut = RenderPublicForm("6b1f9d2e-3c4a-4b5d-9e8f-7a6b5c4d3e2f"); // Bus Rider Survey
        var form = cut.WaitForComponent<FormPageControl>();
        // The page's header label-values name the district, which comes from the District query
        // that RenderPublicForm puts in the URL.
        Assert.Equal("Cedar Creek Unified School District", LabelValues(cut)[AppStrings.FormDistrictLabel]);
        Assert.Equal("Bus Rider Survey", LabelValues(cut)[AppStrings.Form]);

        Radio(form, "Satisfied");
        await form.InvokeAsync(() => form.FindComponent<RenriraSelect<string>>().Instance.JSChangeCallback("ms"));
        var route = form.FindComponent<RenriraAutoComplete<string?>>().Instance;
        // JSFilter with empty text returns the route options, and the option labelled CH AM 44 is
        // then picked by its value.
        var routes = await form.InvokeAsync(async () => await route.JSFilter("", null!));
        await form.InvokeAsync(() => route.JSChangeCallback(routes.Single(o => o.Label == "CH AM 44").Value));
        form.FindAll("renrira-checkbox").Single(c => c.TextContent.Trim() == "Punctuality").QuerySelector("input")!.Change(true);
        form.FindComponent<FormTextField>().Find("input").Input("Bus 44 is always on time.");
        Submit(form);

        cut.WaitForAssertion(() => Assert.Equal("Thank you for helping us improve Cedar Creek buses!", cut.FindComponent<InformationState>().Instance.Message));
        // Answers are read only inside FormResponsePageControl, so the page's header label-values
        // don't mix into the dictionary.
        var answers = LabelValues(cut.FindComponent<FormResponsePageControl>());
        Assert.Equal("Satisfied", answers["How satisfied are you with your bus service?"]);
        Assert.Equal("Middle (6-8)", answers["Grade band"]);
        Assert.Equal("CH AM 44", answers["Bus route"]);
        Assert.Equal("Punctuality", answers["What could be better?"]);
        Assert.Equal("Bus 44 is always on time.", answers["Comments"]);
    }

    /// <summary>
    /// The two closed forms show their reason as the InformationState title, and the unknown id
    /// sends the page to /form/notfound/{id}; a null message selects that branch.
    /// </summary>
    [Theory] // 16: a closed form says why; an unknown one lands on the not-found page
    [InlineData("5a0e8c1d-2b3f-4a4c-9d5e-6f7a8b9c0d1e", "This form is no longer accepting responses.")]
    [InlineData("4f9d7b2c-1a3e-4b5c-8d6e-7f8a9b0c1d2e", "This form is not available yet.")]
    [InlineData("0f0e0d0c-0b0a-4908-8706-050403020100", null)]
    public void Job16_PublicForm_ClosedFormsSayWhyAndUnknownOnesAreNotFound(string id, string? message)
    {
        var cut = RenderPublicForm(id);

        if (message is null)
        {
            cut.WaitForAssertion(() => Assert.EndsWith($"/form/notfound/{id}", NavigationManager.Uri));
        }
        else
        {
            cut.WaitForAssertion(() => Assert.Equal(message, cut.FindComponent<InformationState>().Instance.Title));
        }
    }

    [Fact] // 16: the not-found page leads a signed-in user back to the forms
    public async Task Job16_FormNotFound_SignedInUserGoesBackToTheForms()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        // A fresh Guid, so the page has no form behind it.
        var cut = Render<FormNotFound>(p => p.Add(x => x.Id, Guid.NewGuid()));

        // Exactly one button is shown, and its label is the back-to-forms text.
        cut.WaitForAssertion(() => Assert.Equal([AppStrings.FormNotFoundBackToForms], cut.FindAll("renrira-button button").Select(b => b.TextContent.Trim())));
        cut.Find("renrira-button button").Click();
        // Checked straight after the click, with no wait.
        Assert.Equal("http://localhost/forms", NavigationManager.Uri);
    }

    [Fact] // 17: Form response
    public async Task Job17_FormResponse_ShowsTheAnswersAndGoesBackToTheResponsesTab()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        // Response 401 is the one IFormService lists for this user in Job15.
        var cut = Render<FormResponsePage>(p => p.Add(x => x.FormResponseId, 401));

        cut.WaitForAssertion(() => Assert.Equal("Grandparent", LabelValues(cut)["Relationship"]));
        Assert.Equal("Grace Parker", LabelValues(cut)["Contact name"]);
        // The toolbar icon button goes back to the forms page with its Responses tab (activetab=1)
        // selected.
        cut.Find("renrira-toolbar renrira-icon-button button").Click();
        cut.WaitForAssertion(() => Assert.Equal("http://localhost/forms?activetab=1", NavigationManager.Uri));
    }

    /// <summary>The public form page at /form/{id}?District=Cedar Creek, as an anonymous visitor opens it.</summary>
    private IRenderedComponent<PublicFormPage> RenderPublicForm(string id)
    {
        // The URL is set before rendering, so the page can read the district from its query
        // string; for example, form/6b1f…?District=8a6d….
        NavigationManager.NavigateTo($"form/{id}?District={CedarCreek}");
        return Render<PublicFormPage>(p => p.Add(x => x.Id, Guid.Parse(id)));
    }

    /// <summary>
    /// Single throws if the footer holds no Submit button or more than one.
    /// </summary>
    private static void Submit(IRenderedComponent<FormPageControl> form) =>
        form.FindAll("#form-container--footer button").Single(b => b.TextContent.Trim() == AppStrings.Submit).Click();

    /// <summary>Picks a radio by its label the way the browser reports it: the input event carries the input's value.</summary>
    private static void Radio(IRenderedComponent<FormPageControl> form, string label)
    {
        // The radio is found by its trimmed label, and Input sends its value attribute, as the
        // browser's input event would.
        var input = form.FindAll("renrira-radio").Single(r => r.TextContent.Trim() == label).QuerySelector("input")!;
        input.Input(input.GetAttribute("value"));
    }

    /// <summary>What the renrira-label-values show, by label.</summary>
    private static Dictionary<string, string> LabelValues(IRenderedComponent<IComponent> cut) =>
        cut.FindAll("renrira-label-value").ToDictionary(lv => lv.QuerySelector("[slot=label]")!.TextContent, lv => lv.QuerySelector("[slot=value]")!.TextContent);
}
