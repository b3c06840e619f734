using AlreMex.Components;
using Bunit;
using GalroRix.Shared.Pages;

namespace GalroRix.Tests;

public partial class JobTests
{
    /// <summary>
    /// These are indexes into both the renrira-view elements and the tab bar's activate callback,
    /// so the two must stay in the same order.
    /// </summary>
    private const int ReceivedTab = 0, SentTab = 1;

    [Fact] // 14: Message center
    public async Task Job14_MessageCenter_SentMessageHeadsTheSentTab()
    {
        var cut = await RenderMessageCenterAsync();
        // The seeded mailbox holds two received messages and one sent message.
        Assert.Equal(2, MessageCards(cut, ReceivedTab).Length);
        Assert.Equal(["Transportation Question"], MessageCards(cut, SentTab));

        await NewMessageAsync(cut, "General", "Noah Parker", "Can Noah ride bus 7 on Friday?");
        DialogButton(cut, "Send Message").Click();

        // The message just sent comes first because the cards are listed newest first.
        cut.WaitForAssertion(() => Assert.Equal(["General", "Transportation Question"], MessageCards(cut, SentTab)));
    }

    [Fact] // 14: a message needs a text and a category; until then the dialog stays open and nothing is sent
    public async Task Job14_MessageCenter_SendMarksWhatIsMissingAndSendsNothing()
    {
        var cut = await RenderMessageCenterAsync();
        // A null category leaves that select unpicked, and an empty text leaves the message blank.
        await NewMessageAsync(cut, null, "Noah Parker", "");
        DialogButton(cut, "Send Message").Click();
        // With both missing, only the text's error is shown in the field after the first send.
        Assert.Equal("Please enter a message.", MessageField(cut).Find("[slot=helper-text]").TextContent);

        MessageField(cut).Find("textarea").Input("Can Noah ride bus 7 on Friday?");
        DialogButton(cut, "Send Message").Click();
        // The selects come in the order category, then student. Once the text is filled, only the
        // unpicked category is marked invalid.
        Assert.Equal([true, false], cut.FindComponents<RenriraSelect<int>>().Select(s => s.Find("renrira-select").HasAttribute("invalid"))); // category, student
        // With text present, the helper slot turns into a counter: the 30 characters typed out of
        // 1000.
        Assert.Equal("30/1000", MessageField(cut).Find("[slot=helper-text]").TextContent);
        // Each refused send leaves the dialog open; it is never closed.
        JSInterop.VerifyNotInvoke("window.alreMexInterop.renriraDialog.close");
    }

    [Fact] // 14: the filters chosen in the drawer show as chips; deleting a chip drops just its filter
    public async Task Job14_MessageCenter_FilterChipsNarrowTheListsAndDropOneAtATime()
    {
        JSInterop.Setup<bool>("isTablet").SetResult(true); // the chips show on tablets and desktops
        var cut = await RenderMessageCenterAsync();
        string[] Chips() => [.. cut.FindAll("#msgcenter--filter--chipset renrira-chip").Select(c => c.TextContent.Trim())];
        string Badge() => cut.Find("#msgcenter--filter-toolbar--endcontent renrira-badge").TextContent.Trim();
        // Ticking only changes the drawer; nothing filters until Apply.
        foreach (var filter in new[] { "General", "Push Notification" })
        {
            await cut.InvokeAsync(() => cut.FindAll("renrira-checkbox").Single(c => c.TextContent.Trim() == filter).QuerySelector("input")!.Change(true));
        }

        cut.Find("#msgcenter--filter-drawer--footer-apply-btn button").Click();

        // The two categories filter as alternatives. Push Notification matches one received
        // message, so the Email message drops out.
        cut.WaitForAssertion(() => Assert.Equal(["Push Notification"], MessageCards(cut, ReceivedTab)));
        Assert.Equal(["General", "Push Notification"], Chips());
        // The badge counts the applied filters, not the messages.
        Assert.Equal("2", Badge());
        Assert.Empty(MessageCards(cut, SentTab)); // no General message sent yet

        // Deleting the first chip, General, takes effect at once, without Apply. The remaining
        // filter still holds.
        await cut.InvokeAsync(() => cut.FindComponents<RenriraChip>()[0].Instance.JSDeleteCallback());
        cut.WaitForAssertion(() => Assert.Equal(["Transportation Question"], MessageCards(cut, SentTab)));
        Assert.Equal(["Push Notification"], Chips());
        Assert.Equal("1", Badge());
        Assert.Equal(["Push Notification"], MessageCards(cut, ReceivedTab));
    }

    [Fact] // 14: filters changed in the drawer and applied again rename their chips
    public async Task Job14_MessageCenter_ChangedFiltersRenameTheirChips()
    {
        JSInterop.Setup<bool>("isTablet").SetResult(true);
        var cut = await RenderMessageCenterAsync();
        async Task ApplyAsync(params (string Filter, bool Ticked)[] changes)
        {
            foreach (var (filter, ticked) in changes)
            {
                await cut.InvokeAsync(() => cut.FindAll("renrira-checkbox").Single(c => c.TextContent.Trim() == filter).QuerySelector("input")!.Change(ticked));
            }
            cut.Find("#msgcenter--filter-drawer--footer-apply-btn button").Click();
        }

        await ApplyAsync(("General", true), ("Push Notification", true));
        cut.WaitForAssertion(() => Assert.Equal(["Push Notification"], MessageCards(cut, ReceivedTab)));
        // Unticked filters lose their chips and newly ticked ones gain chips. The old chips are
        // not kept alongside the new ones.
        await ApplyAsync(("General", false), ("Route Change Request", true), ("Push Notification", false), ("Email", true));

        cut.WaitForAssertion(() => Assert.Equal(["Route Change Request", "Email"], cut.FindAll("#msgcenter--filter--chipset renrira-chip").Select(c => c.TextContent.Trim())));
    }

    [Fact] // 14: the sort button asks for the other order
    public async Task Job14_MessageCenter_SortButtonReversesTheOrder()
    {
        var cut = await RenderMessageCenterAsync();
        Assert.Equal(["Push Notification", "Email"], MessageCards(cut, ReceivedTab)); // newest first

        // The sort button is found by its icon's text.
        cut.FindAll("#msgcenter--filter-toolbar--endcontent button").Single(b => b.TextContent == "arrow_downward").Click();
        cut.WaitForAssertion(() => Assert.Equal(["Email", "Push Notification"], MessageCards(cut, ReceivedTab)));
    }

    /// <summary>The message center of parent@example.com (Maple Valley), its messages loaded.</summary>
    private async Task<IRenderedComponent<MessageCenter>> RenderMessageCenterAsync()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<MessageCenter>();
        // The first card means the messages have loaded, so the counts that follow are stable.
        cut.WaitForElement(".message-card");
        return cut;
    }

    /// <summary>The headings of the message cards of a tab (the category, "Push Notification" for a push alert).</summary>
    private static string[] MessageCards(IRenderedComponent<MessageCenter> cut, int tab)
        => [.. cut.FindAll("renrira-view")[tab].QuerySelectorAll(".message-card .tyl-typography--headline4").Select(h => h.TextContent)];

    /// <summary>Opens New on the Sent tab and fills it in: picks the options as renrira-select reports a pick (null: none), types the text.</summary>
    private static async Task NewMessageAsync(IRenderedComponent<MessageCenter> cut, string? category, string student, string text)
    {
        // New is on the Sent tab, which is opened through the tab bar's JS callback as the browser
        // reports it.
        await cut.InvokeAsync(() => cut.FindComponent<RenriraTabBar>().Instance.JSActivateCallback(SentTab));
        cut.Find("#messagecenter--new-fab-btn").Click();
        // Both selects load their options after the dialog opens. Picking before that would find
        // no option.
        cut.WaitForAssertion(() => Assert.All(cut.FindComponents<RenriraSelect<int>>(), s => Assert.NotEmpty(s.Instance.Options)));
        // Zip pairs the selects in order with category, then student. Null entries are skipped,
        // leaving that select unpicked.
        foreach (var (select, label) in cut.FindComponents<RenriraSelect<int>>().Zip([category, student]).Where(p => p.Second is not null))
        {
            await cut.InvokeAsync(() => select.Instance.JSChangeCallback(select.Instance.Options.Single(o => o.Label == label).Value));
        }

        MessageField(cut).Find("textarea").Input(text);
    }

    // The new-message dialog is a <template> the renrira dialog shows, so its fields are found through their components.
    private static IRenderedComponent<RenriraTextField> MessageField(IRenderedComponent<MessageCenter> cut) => cut.FindComponent<RenriraTextField>();

    private static AngleSharp.Dom.IElement DialogButton(IRenderedComponent<MessageCenter> cut, string text)
        => cut.FindComponents<RenriraButton>().Single(b => b.Find("button").TextContent.Trim() == text).Find("button");
}
