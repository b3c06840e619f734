/*
 * Renders the message center page for signed-in users. It shows a Received tab and a Sent tab of
 * message cards, a filter drawer, and a dialog for writing a new message. After the first render
 * it loads message categories and messages, reading each from a 15-minute SimpleSettings entry
 * unless a refresh is forced or a filter is active, and it falls back to stored data when a
 * network call fails. The filter drawer stores checkbox ticks on the category and type objects and
 * keeps dates as text; Apply copies them into the shared MessageFilter, rebuilds the chip labels
 * and reloads. The compose dialog fills its options when it opens, checks the draft on send, posts
 * it through NetworkService, and on success reloads without using the cache.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Enums;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using System.Net;
using System.Threading.Tasks;
using AlreMex;
using Forge = AlreMex.Components;

namespace GalroRix.Shared.Pages
{
    /// <summary>
    /// Page component routed at /messagecenter that requires authorization. All markup is built by
    /// hand in BuildRenderTree and the Render helpers below. Handlers change the fields in this
    /// class and then re-render, directly or through their EventCallback.
    /// </summary>
    [Authorize]
    [Route("/messagecenter")]
    public class MessageCenter : ComponentBase, IAsyncDisposable
    {
        #region Injections

        [Inject]
        private ILogger<MessageCenter> Logger { get; set; } = default!;
        [Inject]
        private IDistrictInformationService DistrictInformationService { get; set; } = default!;
        [Inject]
        private IDeviceSettings DeviceSettings { get; set; } = default!;
        [Inject]
        private RenriraBusyIndicator RenriraBusyIndicator { get; set; } = default!;
        [Inject]
        private RenriraDialog RenriraDialog { get; set; } = default!;
        [Inject]
        private IStudentService StudentService { get; set; } = default!;
        [Inject]
        private INetworkService NetworkService { get; set; } = default!;
        [Inject]
        private ISimpleSettings SimpleSettings { get; set; } = default!;
        [Inject]
        private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

        #endregion Injections

        #region Class Level Properties/Variables

        /// <summary>
        /// Draft message bound to the compose dialog. The selects and the text field write into it.
        /// It is replaced with a new instance when the dialog is opened, cancelled or sent, so no
        /// draft text carries over from one dialog to the next.
        /// </summary>
        internal Message _newMessageTemplate = new();
        /// <summary>
        /// Query sent with the GetMessagesAsync call. The filter drawer and the sort button write
        /// into it. ClearFilter(None) replaces it with a new instance, which also resets the sort
        /// direction exposed through _messageFilterAscending.
        /// </summary>
        internal MessageFilter _messageFilter = new();
        /// <summary>
        /// Index of the selected tab: 0 is Received and 1 is Sent. It drives the view switcher, the
        /// result count and whether the new-message button is shown.
        /// </summary>
        internal int _activeTab { get; set; }
        /// <summary>
        /// Result count shown in the toolbar for the active tab. With loaded directions
        /// [IncomingEmail, Other, InboundEmail], tab 0 gives 1 and tab 1 gives 2. While messages
        /// are still null, both counts are 0.
        /// </summary>
        internal int _currentMessagesCount
        {
            get
            {
                return _activeTab switch
                {
                    0 => IncomingMessagesCount(),
                    1 => OutgoingMessagesCount(),
                    _ => 0
                };
            }
        }
        /// <summary>
        /// Icon name for the sort toggle: it points up when the filter sorts ascending and down
        /// otherwise.
        /// </summary>
        internal string _messageFilterIcon
        {
            get
            {
                if (!_messageFilterAscending)
                    return "arrow_downward";
                return "arrow_upward";
            }
        }
        /// <summary>
        /// Validation flags for the compose dialog. SendMessage sets all three, choosing a category
        /// or a student clears that field's flag, and ResetNewMessageDialog clears all of them.
        /// Each flag is passed to its field's Invalid parameter.
        /// </summary>
        internal bool _categoryInvalid { get; set; }
        internal bool _studentInvalid { get; set; }
        internal bool _messageInvalid { get; set; }
        /// <summary>
        /// Open state of the filter drawer. ToggleFilter flips it, and both the drawer's close
        /// callback and its close icon set it to false.
        /// </summary>
        internal bool _openFilter { get; set; }
        /// <summary>
        /// Assigned only in OnInitializedAsync, so whether the filter chip row shows stays fixed
        /// for the life of the page.
        /// </summary>
        internal bool _isTablet { get; set; }
        /// <summary>
        /// Categories filled by SetMessageCategories. They feed the compose dialog's options, the
        /// description lookup and the filter checkboxes, which store their ticks on each item's
        /// Selected flag. An empty list hides the new-message button and replaces the Sent tab with
        /// a setup notice.
        /// </summary>
        internal List<MessageCategory> _messageCategories = [];
        /// <summary>
        /// Message types loaded in OnInitializedAsync. As with categories, the filter checkboxes
        /// store their state on each item's Selected flag.
        /// </summary>
        internal List<MessageType> _messageTypes = [];
        



        /// <summary>
        /// Reads and writes the filter's own Ascending value, so the sort direction is kept in one
        /// place.
        /// </summary>
        internal bool _messageFilterAscending
        {
            get { return _messageFilter.Ascending; }
            set { _messageFilter.Ascending = value; }
        }
        /// <summary>
        /// Select options for the compose dialog, rebuilt every time the dialog is opened.
        /// </summary>
        internal List<Option<int>> _messageCategoryOptions = [];
        internal List<Option<int>> _studentOptions = [];
        /// <summary>
        /// Chip label for each active filter kind, with at most one each for Category, MessageType
        /// and Dates. Its Count is the badge number and decides whether the clear-all button
        /// appears.
        /// </summary>
        internal Dictionary<MessageFilterType, string> _currentFilters { get; set; } = [];
        /// <summary>
        /// When this is not empty, a danger inline message shows above the tabs. Each refresh
        /// clears it first.
        /// </summary>
        internal string _errorMessage { get; set; } = string.Empty;
        /// <summary>
        /// Raw text from the date pickers. It is parsed into the filter only when Apply is pressed.
        /// </summary>
        internal string _fromDateString { get; set; } = string.Empty;
        internal string _toDateString { get; set; } = string.Empty;
        internal string _messageFilterSortBy { get; set; } = string.Empty;
        /// <summary>
        /// Description of the chosen category. It shows as an info message under the category
        /// select when it is not blank.
        /// </summary>
        internal string _messageCategoryDescription { get; set; } = string.Empty;

        #endregion Class Level Properties/Variables

        /// <summary>
        /// Bound from the query string, for example /messagecenter?ForceRefresh=true. It makes the
        /// message types, the first message load and the student list skip their caches.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery]
        public bool ForceRefresh { get; set; }

        /// <summary>
        /// Loads the message types for the filter drawer and checks the device kind before the
        /// first render; messages load later, in OnAfterRenderAsync. A failed type request only
        /// logs a warning and leaves the list empty, so the Received Types section has no
        /// checkboxes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Get the message types
            var messageTypes = await NetworkService.GetMessageTypesAsync(DistrictInformationService.ProxyLocation, ForceRefresh ? CacheFlags.skipAllCache : CacheFlags.useLocalStorage);
            if (messageTypes.IsSuccessStatusCode)
            {
                _messageTypes = messageTypes.Content.ToList();
            }
            else
            {
                Logger.LogWarning("Failed to get message types");
            }

            _isTablet = await DeviceSettings.IsTabletAsync();
        }

        /// <summary>
        /// Messages load only after the first render. The page first appears with _userMessages
        /// null, which shows loading cards and a toolbar skeleton until RefreshMessagesCallback
        /// finishes and re-renders.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
                await RefreshMessagesCallback(ForceRefresh);
        }
        /// <summary>
        /// Tab bar callback. Invoking the EventCallback re-renders this component, which moves the
        /// view switcher and recomputes the count.
        /// </summary>
        internal void TabBarActivateCallback(int index)
        {
            _activeTab = index;
        }
        /// <summary>
        /// Opens the compose dialog first and fills its options afterwards, so the dialog can
        /// appear before the student request returns. The final StateHasChanged pushes the loaded
        /// options into the open dialog.
        /// </summary>
        internal async void NewMessageClickCallback(MouseEventArgs args)
        {
            // Clears any earlier send error and starts a blank draft.
            _errorMessage = string.Empty;
            _newMessageTemplate = new Message();
            // The fourth dialog option is the negated tablet flag, so it differs between tablet
            // and non-tablet devices.
            var t = await DeviceSettings.IsTabletAsync();
            await RenriraDialog.OpenDialogAsync("new-message", false, false, !t, false);

            // ForceRefresh is passed on, so a forced page load also forces the student fetch.
            var students = (await StudentService.GetMyStudentsAsync(ForceRefresh)).ToList();
            // Each option shows a student as "First Last" and uses the student id as its value.
            _studentOptions = [.. students.Select(s => new Option<int>() { Label = s.FirstName + " " + s.LastName, Value = s.StudentId })];
            // Category options come from the list that is already loaded. The button that calls
            // this method only renders when that list has items.
            _messageCategoryOptions = [.. _messageCategories.Select(c => new Option<int>() { Label = c.CategoryName, Value = c.PortalMsgCategoryId })];

            // When there is exactly one student, or exactly one category, it is preselected so the
            // user does not have to pick it; the category also gets its description. With two or
            // more, the draft stays null and the user must choose.
            if (_studentOptions.Any() && _studentOptions.Count == 1)
                _newMessageTemplate.StudentId = _studentOptions.First().Value;

            if (_messageCategoryOptions.Any() && _messageCategoryOptions.Count == 1)
            {
                _newMessageTemplate.PortalMsgCategoryId = _messageCategoryOptions.First().Value;
                SetMessageCategoryDescription(_newMessageTemplate.PortalMsgCategoryId.Value);
            }

            await InvokeAsync(StateHasChanged);
        }
        /// <summary>
        /// Category select handler: stores the choice, looks up its description and clears the
        /// category error flag.
        /// </summary>
        private void CategoryOptionCallback(SelectValueEventArgs<int> args)
        {
            _newMessageTemplate.PortalMsgCategoryId = args.Value;
            SetMessageCategoryDescription(_newMessageTemplate.PortalMsgCategoryId.Value);
            _categoryInvalid = false;
        }
        /// <summary>
        /// Finds the description for a category id. It returns empty when the id is unknown or the
        /// category has no description, and empty text hides the info message.
        /// </summary>
        internal void SetMessageCategoryDescription(int portalMsgCategoryId)
        {
            _messageCategoryDescription = _messageCategories.FirstOrDefault(c => c.PortalMsgCategoryId == portalMsgCategoryId)?.CategoryDescription ?? string.Empty;
        }
        /// <summary>
        /// Student select handler: stores the choice and clears the student error flag.
        /// </summary>
        private void StudentOptionCallback(SelectValueEventArgs<int> args)
        {
            _newMessageTemplate.StudentId = args.Value;
            _studentInvalid = false;
        }
        /// <summary>
        /// Cancel button: closes the dialog and throws away the draft and its validation state.
        /// </summary>
        private async void CancelClick(MouseEventArgs args)
        {
            await RenriraDialog.CloseDialogAsync();
            ResetNewMessageDialog();
        }
        /// <summary>
        /// Send button: checks the draft first. If it is valid, it closes the dialog and posts the
        /// draft behind a busy indicator.
        /// </summary>
        private async void SendMessage(MouseEventArgs args)
        {
            // Both null and 0 count as no selection; 0 is also what GetValueOrDefault passes to
            // the selects as their default value.
            _categoryInvalid = _newMessageTemplate.PortalMsgCategoryId == null || _newMessageTemplate.PortalMsgCategoryId == 0;
            _studentInvalid = _newMessageTemplate.StudentId == null || _newMessageTemplate.StudentId == 0;
            // Content needs at least one non-whitespace character and at most 1000 characters.
            // Exactly 1000 passes, while 1001 characters or only spaces fail, which matches the
            // field's max-length and its counter.
            _messageInvalid = string.IsNullOrWhiteSpace(_newMessageTemplate.Content) || _newMessageTemplate.Content.Length > 1000;

            // On any failed check the dialog stays open and only re-renders to show the error
            // flags.
            if (_categoryInvalid || _studentInvalid || _messageInvalid)
            {
                await InvokeAsync(StateHasChanged);
                return;
            }

            await RenriraDialog.CloseDialogAsync();
            await RenriraBusyIndicator.ShowAsync((string)Loc["msgcenterSendingMessage"], (string)Loc["msgcenterPleaseWait"], false, true, false, false, 0, 0, -1, true, 500, Direction.Next, 1000);
            // A non-success response sets the localized error text, which BuildRenderTree shows
            // above the tabs.
            if (!(await NetworkService.SendMessageAsync(_newMessageTemplate, DistrictInformationService.ProxyLocation)).IsSuccessStatusCode)
                _errorMessage = (string)Loc["msgcenterError"];
            await RenriraBusyIndicator.HideAsync();
            // The draft is thrown away whether or not the send succeeded.
            ResetNewMessageDialog();
            
            // Only a successful send reloads. It passes skipCache true, so the 15-minute stored
            // list is not reused and the list is fetched fresh.
            if (string.IsNullOrEmpty(_errorMessage))
                await RefreshMessagesCallback(true);
        }
        /// <summary>
        /// Returns the compose dialog to a blank state. The re-render is requested without being
        /// awaited.
        /// </summary>
        private void ResetNewMessageDialog()
        {
            _categoryInvalid = false;
            _studentInvalid = false;
            _messageInvalid = false;
            _messageCategoryDescription = string.Empty;
            _newMessageTemplate = new Message();
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Loaded messages. Null means a load is in progress, which the toolbar and both tabs show
        /// as a skeleton or loading cards. An empty list means no messages were found.
        /// </summary>
        internal List<Message>? _userMessages = null;
        /// <summary>
        /// These two direction values put a message on the Sent tab. Every other direction,
        /// including null, puts it on the Received tab.
        /// </summary>
        private const string INCOMING_MESSGE_PORTAL_MSG_DIRECTION = "IncomingEmail";
        private const string INBOUND_MESSGE_PORTAL_MSG_DIRECTION = "InboundEmail";
        /// <summary>
        /// Loads messages into _userMessages. Unfiltered loads may use the 15-minute stored list. A
        /// filtered load, a forced refresh, or a stored entry that the extension does not return as
        /// valid goes to the network instead. A failed request falls back to the stored list if it
        /// has items, and otherwise to an empty list.
        /// </summary>
        private async ValueTask RefreshMessagesCallback(bool skipCache = false, bool isFiltered = false)
        {
            _errorMessage = string.Empty;
            // Setting this to null first makes both tabs show their loading state while the
            // request runs.
            _userMessages = null;

            // Unfiltered loads reload the categories. Filtered loads keep the current list
            // objects, and with them the Selected flags that the drawer checkboxes read, unless
            // the list is empty.
            if (!isFiltered || _messageCategories.Count == 0)
                await SetMessageCategories(skipCache);

            var cachedUserMessagesNullable = await SimpleSettings.GetItem<List<Message>>(StorageKeys.MessageCenter.CURRENT_MSGS.ToString());
            var isCachedValue = cachedUserMessagesNullable.TryGetSettingIfNotExpires(out List<Message> cachedUserMessages);
            // skipCache2 decides whether the stored list is used and which CacheFlags the request
            // gets. For example, skipCache false, a valid entry and isFiltered true give true, so
            // a filtered view is never served from the unfiltered stored list.
            var skipCache2 = skipCache || !isCachedValue || isFiltered;

            // skipCache2 already includes !isCachedValue, so this branch runs exactly when
            // skipCache2 is false.
            if (!skipCache2 && isCachedValue)
            {
                _userMessages = cachedUserMessages;
            }
            else
            {
                var userMessagesResponse = await NetworkService.GetMessagesAsync(_messageFilter, DistrictInformationService.ProxyLocation, skipCache2 ? CacheFlags.skipAllCache : CacheFlags.useLocalStorage);
                // Only status 200 counts as success here. Any other status, or a null response,
                // takes the fallback.
                if (userMessagesResponse is not null && userMessagesResponse.StatusCode == HttpStatusCode.OK)
                {
                    _userMessages = userMessagesResponse.Content;
                }
                else
                {
                    // The fallback reuses the list returned by the stored read, so a failed call
                    // can still show an earlier list instead of an empty page.
                    _userMessages = cachedUserMessages is not null && cachedUserMessages.Any() ? cachedUserMessages : [];
                }

                // Only unfiltered, non-empty results are stored. The stored entry therefore holds
                // the unfiltered view, and an empty response never overwrites it.
                if (!isFiltered && _userMessages is not null && _userMessages.Any())
                    await SimpleSettings.SaveItem(StorageKeys.MessageCenter.CURRENT_MSGS.ToString(), _userMessages, TimeSpan.FromMinutes(15));
            }

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Fills _messageCategories from the stored list when skipCache is false and that list is
        /// non-empty and not expired. Otherwise it asks the network and stores a successful result
        /// for 15 minutes.
        /// </summary>
        private async Task SetMessageCategories(bool skipCache)
        {
            var cachedUserMessageCategoriesNullable = await SimpleSettings.GetItem<List<MessageCategory>>(StorageKeys.MessageCenter.CURRENT_MSG_CATEGORIES_V2.ToString());
            // Expires is compared with DateTime.UtcNow.Ticks, so it is held as UTC ticks.
            if (!skipCache && cachedUserMessageCategoriesNullable is not null && cachedUserMessageCategoriesNullable.Setting is not null && cachedUserMessageCategoriesNullable.Setting.Any() && cachedUserMessageCategoriesNullable.Expires > DateTime.UtcNow.Ticks)
            {
                _messageCategories = cachedUserMessageCategoriesNullable.Setting;
            }
            else
            {
                var messageCategoriesResponse = await NetworkService.GetMessageCategoriesAsync(DistrictInformationService.ProxyLocation, skipCache ? CacheFlags.skipAllCache : CacheFlags.useLocalStorage);
                if (messageCategoriesResponse.IsSuccessStatusCode)
                {
                    _messageCategories = messageCategoriesResponse.Content.ToList();
                    await SimpleSettings.SaveItem(StorageKeys.MessageCenter.CURRENT_MSG_CATEGORIES_V2.ToString(), _messageCategories, TimeSpan.FromMinutes(15));
                }
                else
                {
                    // When the request fails, the stored list is reused even if it has expired, as
                    // long as it has items. Otherwise the list becomes empty, which hides
                    // composing and shows the setup notice.
                    if (cachedUserMessageCategoriesNullable is not null && cachedUserMessageCategoriesNullable.Setting is not null && cachedUserMessageCategoriesNullable.Setting.Any())
                        _messageCategories = cachedUserMessageCategoriesNullable.Setting;
                    else
                        _messageCategories = [];
                }
            }
        }

        #region Display Messages

        /// <summary>
        /// True when any loaded message belongs on the Received tab, meaning its direction is
        /// neither of the two constants. False while messages are null.
        /// </summary>
        private bool AnyMessagesIncoming()
        {
            return _userMessages?.Any(s => s.PortalMsgDirection != INCOMING_MESSGE_PORTAL_MSG_DIRECTION && s.PortalMsgDirection != INBOUND_MESSGE_PORTAL_MSG_DIRECTION) ?? false;
        }
        /// <summary>
        /// Received-tab count. It uses the same test as AnyMessagesIncoming and
        /// RenderReceivedMessages; the three must stay in step or the count and the cards will
        /// disagree.
        /// </summary>
        private int IncomingMessagesCount()
        {
            return _userMessages?.Where(s => s.PortalMsgDirection != INCOMING_MESSGE_PORTAL_MSG_DIRECTION && s.PortalMsgDirection != INBOUND_MESSGE_PORTAL_MSG_DIRECTION).Count() ?? 0;
        }
        /// <summary>
        /// True when any loaded message has one of the two constant directions and so belongs on
        /// the Sent tab.
        /// </summary>
        private bool AnyMessagesOutgoing()
        {
            return _userMessages?.Any(s =>
            {
                var direction = s.PortalMsgDirection;
                return direction == INCOMING_MESSGE_PORTAL_MSG_DIRECTION || direction == INBOUND_MESSGE_PORTAL_MSG_DIRECTION;
            }) ?? false;
        }
        /// <summary>
        /// Sent-tab count. Its test must match AnyMessagesOutgoing and RenderSentMessages, or the
        /// count and the cards will disagree.
        /// </summary>
        private int OutgoingMessagesCount()
        {
            return _userMessages?.Where(s =>
            {
                var direction = s.PortalMsgDirection;
                return direction == INCOMING_MESSGE_PORTAL_MSG_DIRECTION || direction == INBOUND_MESSGE_PORTAL_MSG_DIRECTION;
            }).Count() ?? 0;
        }

        #endregion Display Messages

        #region Filter Drawer Methods

        /// <summary>
        /// Toggles the display of the message filter drawer.
        /// </summary>
        private async Task ToggleFilter()
        {
            _openFilter = !_openFilter;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Applies the values selected in the filter drawer and reloads the messages.
        /// </summary>
        private async ValueTask FilterMessages(MouseEventArgs args)
        {
            // Copies the drawer's checkbox ticks into the filter as lists of ids; an unticked item
            // is simply left out.
            _messageFilter.CategoryIds = _messageCategories.Where(c => c.Selected).Select(c => c.PortalMsgCategoryId).ToList();
            _messageFilter.PortalTypeIds = _messageTypes.Where(c => c.Selected).Select(c => c.PortalTypeId).ToList();
            _messageFilter.Ascending = _messageFilterAscending;
            _messageFilter.SortBy = _messageFilterSortBy;
            // Dates are parsed with the current culture. Empty or unparseable text gives null,
            // which removes that bound.
            if (DateTime.TryParse(_fromDateString, out DateTime from))
                _messageFilter.FromDate = from;
            else
                _messageFilter.FromDate = null;
            if (DateTime.TryParse(_toDateString, out DateTime to))
                _messageFilter.ToDate = to;
            else
                _messageFilter.ToDate = null;
            // The chip labels are rebuilt from the new filter before the reload, so the toolbar
            // already matches it.
            SetCurrentFilters();

            // Cleared before the dialog is closed so the tabs show their loading state straight
            // away.
            _userMessages = null;
            await RenriraDialog.CloseDialogAsync();
            // Filtered load: the categories are kept, the stored list is not read, and nothing is
            // stored.
            await RefreshMessagesCallback(false, true);
        }
        /// <summary>
        /// Rebuilds _currentFilters from _messageFilter and the Selected flags. A kind with no ids
        /// loses its chip; otherwise its label lists the selected names joined by ", ". The Dates
        /// chip is always removed and then re-added when either bound is set.
        /// </summary>
        private void SetCurrentFilters()
        {
            if (_currentFilters.ContainsKey(MessageFilterType.Category) && _messageFilter.CategoryIds.Count == 0)
                _currentFilters.Remove(MessageFilterType.Category);
            if (_messageFilter.CategoryIds.Count > 0)
                _currentFilters[MessageFilterType.Category] = string.Join(", ", _messageCategories.Where(c => c.Selected).Select(c => c.CategoryName));

            if (_currentFilters.ContainsKey(MessageFilterType.MessageType) && _messageFilter.PortalTypeIds.Count == 0)
                _currentFilters.Remove(MessageFilterType.MessageType);
            if (_messageFilter.PortalTypeIds.Count > 0)
                _currentFilters[MessageFilterType.MessageType] = string.Join(", ", _messageTypes.Where(c => c.Selected).Select(c => c.DisplayName));

            if (_currentFilters.ContainsKey(MessageFilterType.Dates))
                _currentFilters.Remove(MessageFilterType.Dates);
            if (_messageFilter.FromDate is not null || _messageFilter.ToDate is not null)
            {
                // A missing bound shows as "n/a", so a filter with only a from date gives "<from>
                // - n/a".
                var fromDateDisplay = _messageFilter.FromDate is null ? "n/a" : _messageFilter.FromDate?.ToShortDateString();
                var toDateDisplay = _messageFilter.ToDate is null ? "n/a" : _messageFilter.ToDate?.ToShortDateString();
                _currentFilters[MessageFilterType.Dates] = $"{fromDateDisplay} - {toDateDisplay}";
            }
        }

        /// <summary>
        /// Sets the sort direction and reloads the messages in that order.
        /// </summary>
        private async Task OnSortDirectionClick(bool ascending)
        {
            // Writes the new direction into the filter, re-renders the icon at once, and then
            // reloads with the updated filter.
            _messageFilterAscending = ascending;
            await InvokeAsync(StateHasChanged);
            await RefreshMessagesCallback(false, true);
        }

        /// <summary>
        /// Clears the given filter, or all filters for None, and reloads the messages.
        /// </summary>
        private async Task ClearFilter(MessageFilterType messageFilterType)
        {
            // With no active filters, nothing is cleared and nothing reloads. This also applies
            // when it is called from DisposeAsync.
            if (_currentFilters.Count == 0)
                return;
            switch (messageFilterType)
            {
                // Each case clears both the filter value and the UI state behind it (the Selected
                // flags or the date text), so a later Apply does not bring it back.
                case MessageFilterType.Category:
                    _messageFilter.CategoryIds.Clear();
                    _messageCategories.ForEach(c => c.Selected = false);
                    break;
                case MessageFilterType.MessageType:
                    _messageFilter.PortalTypeIds.Clear();
                    _messageTypes.ForEach(c => c.Selected = false);
                    break;
                case MessageFilterType.Dates:
                    _messageFilter.FromDate = null;
                    _fromDateString = string.Empty;
                    _messageFilter.ToDate = null;
                    _toDateString = string.Empty;
                    break;
                // None resets everything: a new MessageFilter, which also resets the sort
                // direction, plus all checkboxes, the date text and the chips.
                case MessageFilterType.None:
                    _messageFilter = new MessageFilter();
                    _toDateString = string.Empty;
                    _fromDateString = string.Empty;
                    _messageCategories.ForEach(c => c.Selected = false);
                    _currentFilters.Clear();
                    _messageFilter.PortalTypeIds.Clear();
                    _messageTypes.ForEach(c => c.Selected = false);
                    break;
            }

            // Removes the chip for the cleared kind. For None the dictionary is already empty, so
            // Any returns false.
            if (_currentFilters.Any())
                _currentFilters.Remove(messageFilterType);

            // Always reloads as a filtered load, even when no filters remain, so the result comes
            // from the network and not from the stored list.
            await RefreshMessagesCallback(false, true);
        }

        #endregion Filter Drawer Methods

        #region Layout

        /// <summary>
        /// Builds the body slot: the title, a header toolbar, the filter toolbar, an optional
        /// error, the tab bar and two tab views, and the new-message button for the Sent tab. It
        /// then adds the compose dialog and the filter drawer in the body-right slot. Sequence
        /// numbers are fixed literals so Blazor's diff can match frames between renders, and each
        /// conditional block keeps its own numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "messagecenter--body");
            builder.AddAttribute(2, "slot", "body");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "tyl-content");

            builder.OpenComponent<PageTitle>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(title => title.AddContent(0, (string)Loc["msgcenterTitle"])));
            builder.CloseComponent();

            builder.OpenComponent<Forge.RenriraToolbar>(7);
            builder.AddComponentParameter(8, "Slot", "body-header");
            builder.AddAttribute(9, "StartContent", (RenderFragment)(header =>
            {
                header.OpenElement(0, "h1");
                header.AddAttribute(1, "id", "messagecenter-title-lbl");
                header.AddAttribute(2, "class", "tyl-typography--headline5");
                header.AddContent(3, (string)Loc["msgcenterHeader"]);
                header.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<Forge.RenriraToolbar>(10);
            // Both sides of the toolbar are methods cast to RenderFragment, so they read the
            // fields at the moment they render.
            builder.AddAttribute(11, "StartContent", (RenderFragment)RenderFilterChips);
            builder.AddAttribute(12, "EndContent", (RenderFragment)RenderFilterToolbarEnd);
            builder.CloseComponent();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "tyl-content-container__v1");
            // The error block renders only when a refresh or a send has left a message.
            if (!string.IsNullOrEmpty(_errorMessage))
            {
                builder.OpenComponent<Forge.RenriraInlineMessage>(15);
                builder.AddComponentParameter(16, "Theme", InlineMessageTheme.Danger);
                builder.AddComponentParameter(17, "Message", _errorMessage);
                builder.CloseComponent();
            }

            // ActiveTab and the view switcher's Index both read _activeTab, so the selected tab
            // and the visible view stay together. The tab order here must match the view order
            // below.
            builder.OpenComponent<Forge.RenriraTabBar>(18);
            builder.AddComponentParameter(19, "ActiveTab", _activeTab);
            builder.AddComponentParameter(20, "ActivateCallback", EventCallback.Factory.Create<int>(this, TabBarActivateCallback));
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(tabs =>
            {
                tabs.OpenComponent<Forge.RenriraTab>(0);
                tabs.AddComponentParameter(1, "Stretch", true);
                tabs.AddAttribute(2, "ChildContent", (RenderFragment)(tab => tab.AddContent(0, (string)Loc["msgcenterReceived"])));
                tabs.CloseComponent();
                tabs.OpenComponent<Forge.RenriraTab>(3);
                tabs.AddComponentParameter(4, "Stretch", true);
                tabs.AddAttribute(5, "ChildContent", (RenderFragment)(tab => tab.AddContent(0, (string)Loc["msgcenterSent"])));
                tabs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<Forge.RenriraDivider>(22);
            builder.CloseComponent();

            builder.OpenComponent<Forge.RenriraViewSwitcher>(23);
            builder.AddComponentParameter(24, "Index", _activeTab);
            builder.AddComponentParameter(25, "AnimationType", AnimationType.Slide);
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(views =>
            {
                views.OpenComponent<Forge.RenriraView>(0);
                views.AddComponentParameter(1, "Role", "tabpanel");
                views.AddComponentParameter(2, "Class", "messagecenter--view-body");
                views.AddAttribute(3, "ChildContent", (RenderFragment)RenderReceivedMessages);
                views.CloseComponent();
                views.OpenComponent<Forge.RenriraView>(4);
                views.AddComponentParameter(5, "Role", "tabpanel");
                views.AddComponentParameter(6, "Class", "messagecenter--view-body");
                views.AddAttribute(7, "ChildContent", (RenderFragment)RenderSentMessages);
                views.CloseComponent();
            }));
            builder.CloseComponent();

            // The new-message button appears only on the Sent tab, and only when categories have
            // loaded, since a new message needs a category.
            if (_messageCategories.Count > 0 && _activeTab == 1)
            {
                builder.OpenComponent<Forge.RenriraFab>(27);
                builder.AddComponentParameter(28, "Identifier", "messagecenter--new-fab");
                builder.AddComponentParameter(29, "Theme", FabTheme.Secondary);
                builder.AddComponentParameter(30, "ExtendedText", (string)Loc["msgcenterNew"]);
                builder.AddComponentParameter(31, "Exited", _activeTab != 1);
                builder.AddComponentParameter(32, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, NewMessageClickCallback));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The dialog template is always in the tree under the "new-message" identifier, which
            // is the same identifier NewMessageClickCallback passes to OpenDialogAsync.
            builder.OpenComponent<Forge.RenriraDialogTemplate>(33);
            builder.AddComponentParameter(34, "Identifier", "new-message");
            builder.AddAttribute(35, "BodyContent", (RenderFragment)RenderNewMessageBody);
            builder.AddAttribute(36, "FooterContent", (RenderFragment)RenderNewMessageFooter);
            builder.CloseComponent();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "slot", "body-right");
            // The drawer's open state follows _openFilter. DrawerClosedCallback resets the flag
            // however the drawer closes, so the next toggle opens it again.
            builder.OpenComponent<Forge.RenriraDrawer>(39);
            builder.AddComponentParameter(40, "Identifier", "FilterDrawer");
            builder.AddComponentParameter(41, "DrawerType", DrawerType.Modal);
            builder.AddComponentParameter(42, "Direction", DrawerDirection.Right);
            builder.AddComponentParameter(43, "Open", _openFilter);
            builder.AddComponentParameter(44, "DrawerClosedCallback", EventCallback.Factory.Create(this, () => _openFilter = false));
            builder.AddComponentParameter(45, "Style", "margin-top:3px;");
            builder.AddAttribute(46, "ChildContent", (RenderFragment)RenderFilterDrawer);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Draws one deletable chip for each active filter, on tablets only. Deleting a chip clears
        /// that filter kind and reloads.
        /// </summary>
        private void RenderFilterChips(RenderTreeBuilder builder)
        {
            if (!_isTablet)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "msgcenter--filter--chipset");
            builder.OpenComponent<Forge.RenriraChipSet>(2);
            builder.AddComponentParameter(3, "Type", ChipType.Input);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(chips =>
            {
                foreach (var filter in _currentFilters)
                {
                    chips.OpenComponent<Forge.RenriraChip>(0);
                    // foreach gives a new filter variable on each pass, so each chip's lambda
                    // clears its own key.
                    chips.AddComponentParameter(1, "OnDeleteCallback", EventCallback.Factory.Create<EventArgs>(this, () => ClearFilter(filter.Key)));
                    chips.AddAttribute(2, "ChildContent", (RenderFragment)(chip => chip.AddContent(0, filter.Value)));
                    chips.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Right side of the filter toolbar. While loading it shows a skeleton; otherwise it shows
        /// the tab's result count and a filter button. That button carries a badge with the number
        /// of active filter kinds when there are any. The sort toggle is always rendered.
        /// </summary>
        private void RenderFilterToolbarEnd(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "msgcenter--filter-toolbar--endcontent");
            if (_userMessages is null)
            {
                builder.AddMarkupContent(2, "<renrira-skeleton text class=\"msgcenter--filter-toolbar--skeleton\"></renrira-skeleton>");
            }
            else
            {
                builder.OpenElement(3, "span");
                builder.AddAttribute(4, "class", "tyl-typography--subtitle1");
                builder.AddContent(5, _currentMessagesCount);
                builder.AddContent(6, " ");
                builder.AddContent(7, (string)Loc["MessageCenterFilterResults"]);
                builder.CloseElement();
                if (_currentFilters.Count > 0)
                {
                    builder.OpenComponent<IconButtonWithBadge>(8);
                    builder.AddComponentParameter(9, "Icon", "filter_list_alt");
                    builder.AddComponentParameter(10, "BadgeText", _currentFilters.Count.ToString());
                    builder.AddComponentParameter(11, "BadgeTheme", Theme.Info);
                    builder.AddComponentParameter(12, "OnIconButtonClick", EventCallback.Factory.Create(this, ToggleFilter));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<Forge.RenriraIconButton>(13);
                    builder.AddComponentParameter(14, "ButtonType", ButtonType.Text);
                    builder.AddComponentParameter(15, "Icon", "filter_list_alt");
                    builder.AddComponentParameter(16, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleFilter));
                    builder.CloseComponent();
                }
            }
            builder.OpenComponent<Forge.RenriraIconButton>(17);
            builder.AddComponentParameter(18, "ButtonType", ButtonType.Text);
            builder.AddComponentParameter(19, "Icon", _messageFilterIcon);
            // Asks for the opposite of the current direction, so each click flips it.
            builder.AddComponentParameter(20, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSortDirectionClick(!_messageFilter.Ascending)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Received tab: loading cards while messages are null, an empty-state panel when no
        /// message qualifies, and otherwise one card for each message whose direction is neither
        /// constant.
        /// </summary>
        private void RenderReceivedMessages(RenderTreeBuilder builder)
        {
            if (_userMessages is null)
            {
                builder.OpenComponent<MessageCardLoading>(0);
                builder.CloseComponent();
                return;
            }
            if (!AnyMessagesIncoming())
            {
                builder.OpenComponent<InformationState>(1);
                builder.AddComponentParameter(2, "Title", (string)Loc["MessageCenterAllCaughtUp"]);
                builder.AddComponentParameter(3, "Message", (string)Loc["msgcenterNoMessages"]);
                builder.AddComponentParameter(4, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-empty-state-spot-hero.svg");
                builder.CloseComponent();
                return;
            }
            foreach (var message in _userMessages.Where(s => s.PortalMsgDirection != INCOMING_MESSGE_PORTAL_MSG_DIRECTION && s.PortalMsgDirection != INBOUND_MESSGE_PORTAL_MSG_DIRECTION))
            {
                builder.OpenComponent<MessageCard>(5);
                builder.AddComponentParameter(6, "Message", message);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Sent tab: with no categories it shows a setup notice before anything else, even while
        /// messages are loading. After that it shows the loading state, an empty state, or one card
        /// for each message with one of the two constant directions.
        /// </summary>
        private void RenderSentMessages(RenderTreeBuilder builder)
        {
            if (_messageCategories.Count == 0)
            {
                builder.OpenComponent<InformationState>(0);
                builder.AddComponentParameter(1, "Title", "");
                builder.AddComponentParameter(2, "Message", (string)Loc["msgcenterNoSetup"]);
                builder.AddComponentParameter(3, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/student-activities-setup-spot-hero-desktop.svg");
                builder.CloseComponent();
                return;
            }
            if (_userMessages is null)
            {
                builder.OpenComponent<MessageCardLoading>(4);
                builder.CloseComponent();
                return;
            }
            if (!AnyMessagesOutgoing())
            {
                builder.OpenComponent<InformationState>(5);
                builder.AddComponentParameter(6, "Title", (string)Loc["MessageCenterLookingGood"]);
                builder.AddComponentParameter(7, "Message", (string)Loc["msgcenterNoMessagesSent"]);
                builder.AddComponentParameter(8, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/setup-1-empty-state-spot-hero.svg");
                builder.CloseComponent();
                return;
            }
            foreach (var message in _userMessages.Where(s => s.PortalMsgDirection == INCOMING_MESSGE_PORTAL_MSG_DIRECTION || s.PortalMsgDirection == INBOUND_MESSGE_PORTAL_MSG_DIRECTION))
            {
                builder.OpenComponent<MessageCard>(9);
                builder.AddComponentParameter(10, "Message", message);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Compose dialog body: a category select with an optional description, a student select
        /// and a 1000-character text area.
        /// </summary>
        private void RenderNewMessageBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogTitle>(0);
            builder.AddComponentParameter(1, "Title", (string)Loc["msgcenterNewMessage"]);
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "id", "new-message--body");
            builder.OpenElement(4, "p");
            builder.AddAttribute(5, "class", "tyl-typography");
            builder.AddContent(6, (string)Loc["msgcenterPleaseCompose"]);
            builder.CloseElement();

            builder.OpenComponent<Forge.RenriraSelect<int>>(7);
            builder.AddComponentParameter(8, "Identifier", "new-message--select-category");
            builder.AddComponentParameter(9, "Density", SelectDensityType.Dense);
            builder.AddComponentParameter(10, "Options", _messageCategoryOptions);
            builder.AddComponentParameter(11, "ValueSelected", EventCallback.Factory.Create<SelectValueEventArgs<int>>(this, CategoryOptionCallback));
            builder.AddComponentParameter(12, "Label", (string)Loc["msgcenterCategory"]);
            // GetValueOrDefault passes 0 while nothing has been chosen.
            builder.AddComponentParameter(13, "DefaultValue", _newMessageTemplate.PortalMsgCategoryId.GetValueOrDefault());
            builder.AddComponentParameter(14, "Invalid", _categoryInvalid);
            builder.CloseComponent();

            if (!string.IsNullOrWhiteSpace(_messageCategoryDescription))
            {
                builder.OpenComponent<Forge.RenriraInlineMessage>(15);
                builder.AddComponentParameter(16, "Identifier", "new-message--category-description");
                builder.AddComponentParameter(17, "Theme", InlineMessageTheme.Info);
                builder.AddComponentParameter(18, "Message", _messageCategoryDescription);
                builder.CloseComponent();
            }

            builder.OpenComponent<Forge.RenriraSelect<int>>(19);
            builder.AddComponentParameter(20, "Identifier", "new-message--select-student");
            builder.AddComponentParameter(21, "Density", SelectDensityType.Dense);
            builder.AddComponentParameter(22, "Options", _studentOptions);
            builder.AddComponentParameter(23, "ValueSelected", EventCallback.Factory.Create<SelectValueEventArgs<int>>(this, StudentOptionCallback));
            builder.AddComponentParameter(24, "Label", (string)Loc["msgcenterStudent"]);
            builder.AddComponentParameter(25, "DefaultValue", _newMessageTemplate.StudentId.GetValueOrDefault());
            builder.AddComponentParameter(26, "Invalid", _studentInvalid);
            builder.CloseComponent();

            builder.OpenComponent<Forge.RenriraTextField>(27);
            builder.AddComponentParameter(28, "Identifier", "new-message--content");
            builder.AddComponentParameter(29, "Density", TextFieldDensityType.Default);
            builder.AddComponentParameter(30, "Label", (string)Loc["msgcenterMessage"]);
            builder.AddComponentParameter(31, "IsTextArea", true);
            builder.AddComponentParameter(32, "Invalid", _messageInvalid);
            builder.AddComponentParameter(33, "Attributes", new Dictionary<string, object> { ["max-length"] = 1000 });
            // Shows the localized helper text when the content is invalid, and otherwise a live
            // counter such as "250/1000".
            builder.AddComponentParameter(34, "HelperText", _messageInvalid ? (string)Loc["msgcenterHelperText"] : $"{_newMessageTemplate.Content.Length}/1000");
            builder.AddComponentParameter(35, "text", _newMessageTemplate.Content);
            // Each change of text is written straight into the draft, which SendMessage then
            // checks.
            builder.AddComponentParameter(36, "textChanged", EventCallback.Factory.Create<string>(this, value => _newMessageTemplate.Content = value));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Cancel throws away the draft; Send checks it and posts it.
        /// </summary>
        private void RenderNewMessageFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "msgcenter--new-message--footer");
            builder.OpenComponent<Forge.RenriraButton>(2);
            builder.AddComponentParameter(3, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClick));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(button => button.AddContent(0, (string)Loc["Cancel"])));
            builder.CloseComponent();
            builder.OpenComponent<Forge.RenriraButton>(5);
            builder.AddComponentParameter(6, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, SendMessage));
            builder.AddComponentParameter(7, "ButtonType", ButtonType.Raised);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(button => button.AddContent(0, (string)Loc["msgcenterSendMessage"])));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Filter drawer: a header with a close icon, three open sections (categories, types,
        /// dates), and a footer with Apply and, when filters are active, a clear-all button.
        /// </summary>
        private void RenderFilterDrawer(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tyl-drawer__content");

            builder.OpenComponent<Forge.RenriraListItem>(2);
            builder.AddComponentParameter(3, "Slot", "header");
            builder.AddComponentParameter(4, "Static", true);
            builder.AddComponentParameter(5, "Ripple", false);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(0, "span");
                header.AddAttribute(1, "class", "tyl-typography--headline6");
                header.AddContent(2, (string)Loc["MessageCenterFilter"]);
                header.CloseElement();
                header.OpenComponent<Forge.RenriraIconButton>(3);
                header.AddComponentParameter(4, "AriaLabel", "open-filter");
                header.AddComponentParameter(5, "Icon", "close");
                header.AddComponentParameter(6, "Slot", "trailing");
                header.AddComponentParameter(7, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => _openFilter = false));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<Forge.RenriraDivider>(7);
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "tyl-drawer__body");
            builder.AddAttribute(10, "slot", "body");
            builder.OpenElement(11, "div");
            builder.OpenComponent<Forge.RenriraList>(12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(list =>
            {
                // Each section has its own Clear button, which calls ClearFilter with that
                // section's kind. Only the Dates section renders its list as static.
                RenderFilterSection(list, "Sent Categories", "Clear", MessageFilterType.Category, false, RenderCategoryOptions);
                list.OpenComponent<Forge.RenriraDivider>(3);
                list.CloseComponent();
                RenderFilterSection(list, "Received Types", (string)Loc["MessageCenterFilterClear"], MessageFilterType.MessageType, false, RenderMessageTypeOptions);
                list.OpenComponent<Forge.RenriraDivider>(4);
                list.CloseComponent();
                RenderFilterSection(list, "Dates", "Clear", MessageFilterType.Dates, true, RenderDateOptions);
                list.OpenComponent<Forge.RenriraDivider>(5);
                list.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "id", "msgcenter--filter-drawer--footer");
            builder.AddAttribute(16, "class", "tyl-drawer__footer");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "id", "msgcenter--filter-drawer--footer-apply-btn");
            builder.OpenComponent<Forge.RenriraButton>(19);
            builder.AddComponentParameter(20, "Class", "button-full-width");
            // Checkbox ticks and date text take effect only through this Apply button.
            builder.AddComponentParameter(21, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, async args => await FilterMessages(args)));
            builder.AddComponentParameter(22, "ButtonType", ButtonType.Raised);
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(button => button.AddContent(0, (string)Loc["MessageCenterFilterApply"])));
            builder.CloseComponent();
            builder.CloseElement();
            if (_currentFilters.Count > 0)
            {
                builder.OpenElement(24, "div");
                builder.OpenComponent<Forge.RenriraButton>(25);
                builder.AddComponentParameter(26, "Class", "button-full-width");
                builder.AddComponentParameter(27, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClearFilter(MessageFilterType.None)));
                builder.AddComponentParameter(28, "ButtonType", ButtonType.Outlined);
                builder.AddAttribute(29, "ChildContent", (RenderFragment)(button => button.AddContent(0, (string)Loc["MessageCenterFilterClear"])));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Shared layout for a drawer section: an expansion panel open by default, a header with
        /// the title and an open icon, a Clear button for filterType, and a list holding the given
        /// items.
        /// </summary>
        private void RenderFilterSection(RenderTreeBuilder builder, string title, string clearText, MessageFilterType filterType, bool staticList, RenderFragment items)
        {
            builder.OpenComponent<Forge.RenriraExpansionPanel>(0);
            builder.AddComponentParameter(1, "Open", true);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<Forge.RenriraListItem>(0);
                panel.AddComponentParameter(1, "Static", true);
                panel.AddComponentParameter(2, "Ripple", false);
                panel.AddComponentParameter(3, "slot", "header");
                panel.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenElement(0, "div");
                    header.AddAttribute(1, "class", "tyl-typography--overline");
                    header.AddContent(2, title);
                    header.CloseElement();
                    header.OpenComponent<Forge.RenriraOpenIcon>(3);
                    header.AddComponentParameter(4, "Open", true);
                    header.AddComponentParameter(5, "Slot", "trailing");
                    header.CloseComponent();
                }));
                panel.CloseComponent();

                panel.OpenElement(5, "div");
                panel.AddAttribute(6, "role", "group");
                panel.OpenComponent<Forge.RenriraButton>(7);
                panel.AddComponentParameter(8, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClearFilter(filterType)));
                panel.AddComponentParameter(9, "Class", "button-full-width");
                panel.AddComponentParameter(10, "ButtonType", ButtonType.Text);
                panel.AddAttribute(11, "ChildContent", (RenderFragment)(button => button.AddContent(0, clearText)));
                panel.CloseComponent();
                panel.OpenComponent<Forge.RenriraList>(12);
                if (staticList)
                    panel.AddComponentParameter(13, "Static", true);
                panel.AddAttribute(14, "ChildContent", items);
                panel.CloseComponent();
                panel.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// One checkbox per category, writing straight into that item's Selected flag. Nothing
        /// reloads until Apply.
        /// </summary>
        private void RenderCategoryOptions(RenderTreeBuilder builder)
        {
            foreach (var category in _messageCategories)
            {
                builder.OpenComponent<Forge.RenriraListItem>(0);
                builder.AddComponentParameter(1, "Static", true);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<Forge.RenriraCheckbox>(0);
                    item.AddComponentParameter(1, "Label", category.CategoryName);
                    item.AddComponentParameter(2, "Checked", category.Selected);
                    item.AddComponentParameter(3, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => category.Selected = value));
                    item.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// One checkbox per message type, writing straight into that item's Selected flag. Nothing
        /// reloads until Apply.
        /// </summary>
        private void RenderMessageTypeOptions(RenderTreeBuilder builder)
        {
            foreach (var messageType in _messageTypes)
            {
                builder.OpenComponent<Forge.RenriraListItem>(0);
                builder.AddComponentParameter(1, "Static", true);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<Forge.RenriraCheckbox>(0);
                    item.AddComponentParameter(1, "Label", messageType.DisplayName);
                    item.AddComponentParameter(2, "Checked", messageType.Selected);
                    item.AddComponentParameter(3, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => messageType.Selected = value));
                    item.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// From and to pickers, bound both ways to _fromDateString and _toDateString.
        /// </summary>
        private void RenderDateOptions(RenderTreeBuilder builder)
        {
            RenderDatePicker(builder, "msg-center--filter-drawer--from-date-picker", "msg-center--filter-drawer--from-date-picker", "MessageCenterFilterFrom", _fromDateString, value => _fromDateString = value);
            RenderDatePicker(builder, "msgcenter--filter-drawer--to-date-picker", "msg-center--filter-drawer--to-date-picker", "MessageCenterFilterTo", _toDateString, value => _toDateString = value);
        }

        /// <summary>
        /// One date picker inside a list item. dateString sets its starting value and
        /// dateStringChanged stores every change; the picker only allows picking a date.
        /// </summary>
        private void RenderDatePicker(RenderTreeBuilder builder, string identifier, string ariaControls, string labelKey, string dateString, Action<string> dateStringChanged)
        {
            builder.OpenComponent<Forge.RenriraListItem>(0);
            builder.AddComponentParameter(1, "TwoLine", true);
            builder.AddComponentParameter(2, "Ripple", false);
            builder.AddComponentParameter(3, "Static", true);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<Forge.RenriraDatePicker>(0);
                item.AddComponentParameter(1, "Identifier", identifier);
                item.AddComponentParameter(2, "Density", TextFieldDensityType.Dense);
                item.AddComponentParameter(3, "Label", (string)Loc[labelKey]);
                item.AddComponentParameter(4, "DateSelectOnly", true);
                item.AddComponentParameter(5, "Attributes", new Dictionary<string, object> { ["aria-controls"] = ariaControls });
                item.AddComponentParameter(6, "DateString", dateString);
                item.AddComponentParameter(7, "DateStringChanged", EventCallback.Factory.Create<string>(this, dateStringChanged));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion Layout

        /// <summary>
        /// On disposal, closes any open dialog and resets all filter state through
        /// ClearFilter(None). When filters were active, that also starts a filtered reload.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await RenriraDialog.CloseDialogAsync();
            await ClearFilter(MessageFilterType.None);
            await Task.CompletedTask;
        }
    }
}
