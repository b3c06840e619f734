/*
 * Renders a signed-in page that lists the user's students as cards, with a toolbar select that
 * opens add, share, opt-out and remove dialogs. The render tree is built by hand, and the grid
 * shows loading placeholders, an empty-state warning or one card per student, depending on
 * _students and _loading. After the first render the select options are built, the list is
 * fetched, and the page subscribes to the student service's update event, which Dispose removes.
 * Each dialog's completion callback closes the dialog and, on success, reloads the list with the
 * cache skipped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Models;
using Sentry;
using AlreMex;
using AlreMex.Components;
using System;

namespace GalroRix.Shared.Pages
{
    [Authorize]
    [Route("/mystudents")]
    public class MyStudents : RefreshablePageBase, IDisposable
    {
        /// <summary>
        /// Attribute added to the page's own elements and to the style tag, so the scoped style
        /// block matches only this page's markup.
        /// </summary>
        private const string CssScope = "b-wv36n4s1o2";
        /// <summary>
        /// Sets the width of the action select to 164px through its root part; the id must match
        /// the Identifier passed to the select in RenderToolbarEnd.
        /// </summary>
        private const string SelectBoxStyle = "<style " + CssScope + ">\n    renrira-select#mystudents-selectaction-ddbox::part(root){\n        width: 164px;\n    }\n</style>";

        [Inject]
        private ILogger<MyStudents> Logger { get; set; }
        [Inject]
        private IStringLocalizer<AppStrings> Loc { get; set; }
        [Inject]
        private ISimpleSettings SimpleSettings { get; set; }

        [Inject]
        private IDeviceSettings DeviceSettings { get; set; }

        /// <summary>
        /// Read from the query string and passed as skipCache on the first load.
        /// </summary>
        [SupplyParameterFromQuery]
        [Parameter]
        public bool ForceRefresh { get; set; }

        /// <summary>
        /// When true, the first load asks for an app rating afterwards, but only outside the
        /// browser.
        /// </summary>
        [SupplyParameterFromQuery]
        [Parameter]
        public bool Review { get; set; }

        /// <summary>
        /// Null until the first fetch or service update arrives; null makes the toolbar show a
        /// skeleton and the grid show placeholders.
        /// </summary>
        private IList<MyRideStudent> _students;
        /// <summary>
        /// Component references are captured from the dialog bodies and stay null until those
        /// components have rendered.
        /// </summary>
        private AddStudentControl _addStudentControlRef;
        private ShareStudentControl _shareStudentControl;
        private RemoveStudentControl _removeStudentControl;
        private OptOutStudentControl _optoutStudentControl;
        [Inject]
        private RenriraToast RenriraToast { get; set; }

        [Inject]
        private RenriraDialog RenriraDialog { get; set; }
        [Inject]
        private IDistrictInformationService DistrictInformationService { get; set; }
        [Inject]
        private IStudentService StudentService { get; set; }
        /// <summary>
        /// The same list instance is handed to the select and refilled in place by ResetSelectBox,
        /// so the select sees changes without a new parameter object.
        /// </summary>
        private List<Option<string>> _actionOptions = [];
        /// <summary>
        /// Set only while RefreshStudentCallback is fetching, so the grid shows placeholders even
        /// when an older list is still held.
        /// </summary>
        private bool _loading = false;

        /// <summary>
        /// Sequence numbers are fixed per call site. Each dialog gets a base of 40, 50, 60 or 70,
        /// and RenderDialog uses base through base+5, so the ranges (40–45, 50–55, …) never
        /// overlap.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "mystudents--body");
            builder.AddAttribute(2, "slot", "body");
            builder.AddAttribute(3, CssScope);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "tyl-content");
            builder.AddAttribute(6, CssScope);

            builder.OpenComponent<PageTitle>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(title => title.AddContent(9, Loc["mystuTitle"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<RenriraToolbar>(10);
            builder.AddComponentParameter(11, "Slot", "body-header");
            builder.AddAttribute(12, "StartContent", (RenderFragment)RenderToolbarStart);
            builder.AddAttribute(13, "EndContent", (RenderFragment)RenderToolbarEnd);
            builder.CloseComponent();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "tyl-content-container__v1");
            builder.AddAttribute(16, CssScope);
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "id", "mystudents--student-grid");
            builder.AddAttribute(19, CssScope);
            RenderStudentGrid(builder);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // The add control's reference is captured so that ActionSelectedCallback can call
            // SetupAsync on it after the dialog opens.
            RenderDialog(builder, 40, "add-student", "mystuAddStudent", "mystudents--add-student-dialog", dialog =>
            {
                dialog.OpenComponent<AddStudentControl>(10);
                dialog.AddComponentParameter(11, "OnCompleteCallback", EventCallback.Factory.Create<(bool, bool)>(this, AddStudentCompleteCallback));
                dialog.AddComponentReferenceCapture(12, value => _addStudentControlRef = (AddStudentControl)value);
                dialog.CloseComponent();
            });

            RenderDialog(builder, 50, "share-student-all", "mystuShareStudent", "mystudents--share-student-dialog", dialog =>
            {
                dialog.OpenComponent<ShareStudentControl>(10);
                // The list passed here is the one held at render time; the share action also
                // assigns Students directly before loading, in case an update event replaced the
                // list since then.
                dialog.AddComponentParameter(11, "Students", _students);
                dialog.AddComponentParameter(12, "OnCompleteCallback", EventCallback.Factory.Create<(bool, string)>(this, ShareStudentCompleteCallback));
                dialog.AddComponentReferenceCapture(13, value => _shareStudentControl = (ShareStudentControl)value);
                dialog.CloseComponent();
            },
            new Dictionary<string, object> { { "aria-label", "share-student" } },
            "tyl-typography");

            RenderDialog(builder, 60, "optout-student-all", "myStuOptOutStudents", "mystudents--optout-student-dialog", dialog =>
            {
                dialog.OpenComponent<OptOutStudentControl>(10);
                dialog.AddComponentParameter(11, "Students", _students);
                dialog.AddComponentParameter(12, "OnSubmitCallback", EventCallback.Factory.Create<bool>(this, OptOutStudentCompleteCallback));
                dialog.AddComponentParameter(13, "OnCancelCallback", EventCallback.Factory.Create(this, OptOutStudentCancelCallback));
                dialog.AddComponentReferenceCapture(14, value => _optoutStudentControl = (OptOutStudentControl)value);
                dialog.CloseComponent();
            });

            RenderDialog(builder, 70, "remove-student", "mystuRemoveStudent", "mystudents--remove-student-dialog", dialog =>
            {
                dialog.OpenComponent<RemoveStudentControl>(10);
                dialog.AddComponentParameter(11, "Students", _students);
                dialog.AddComponentParameter(12, "OnCompleteCallback", EventCallback.Factory.Create<bool>(this, RemoveStudentCompleteCallback));
                dialog.AddComponentReferenceCapture(13, value => _removeStudentControl = (RemoveStudentControl)value);
                dialog.CloseComponent();
            });

            // Emitted last, after the content and all dialogs, as a single markup block.
            builder.AddMarkupContent(90, SelectBoxStyle);
        }

        private void RenderToolbarStart(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h1");
            builder.AddAttribute(1, "id", "mystudents-title-lbl");
            builder.AddAttribute(2, "class", "tyl-typography--headline5");
            builder.AddAttribute(3, CssScope);
            builder.AddContent(4, Loc["mystuHeader"].Value);
            builder.CloseElement();
        }

        /// <summary>
        /// Shows a skeleton until the first list arrives. After that the select is disabled when
        /// the list is empty; for example, zero students gives Disabled = true.
        /// </summary>
        private void RenderToolbarEnd(RenderTreeBuilder builder)
        {
            if (_students == null)
            {
                builder.AddMarkupContent(0, "<renrira-skeleton button style=\"width:144px;top:-5px;\" " + CssScope + "></renrira-skeleton>");
                return;
            }

            builder.OpenComponent<RenriraSelect<string>>(1);
            builder.AddComponentParameter(2, "Label", Loc["mystuSelectAction"].Value);
            builder.AddComponentParameter(3, "Identifier", "mystudents-selectaction-ddbox");
            builder.AddComponentParameter(4, "Placeholder", Loc["mystuSelectAction"].Value);
            builder.AddComponentParameter(5, "Options", _actionOptions);
            // An empty default leaves the select on its placeholder, so the same action can be
            // chosen again after a dialog closes.
            builder.AddComponentParameter(6, "DefaultValue", string.Empty);
            builder.AddComponentParameter(7, "ValueSelected", EventCallback.Factory.Create<SelectValueEventArgs<string>>(this, ActionSelectedCallback));
            builder.AddComponentParameter(8, "Disabled", _students.Count == 0);
            builder.CloseComponent();
        }

        private void RenderStudentGrid(RenderTreeBuilder builder)
        {
            if (_students == null || _loading)
            {
                // Placeholder cards while the list loads.
                for (int i = 0; i < 4; i++)
                {
                    // Every placeholder uses sequence 30, which is allowed because they come from
                    // one loop.
                    builder.OpenComponent<StudentCardLoading>(30);
                    builder.CloseComponent();
                }
            }
            else if (!_students.Any())
            {
                builder.OpenComponent<FindStudentWarning>(31);
                // The empty-state warning reloads with the default arguments, so the cache is not
                // skipped and no rating is asked for.
                builder.AddComponentParameter(32, "OnStudentAddedCallback", EventCallback.Factory.Create<bool>(this, async () => await RefreshStudentCallback()));
                builder.CloseComponent();
            }
            else
            {
                // One card is rendered per student, and each card's refresh callback also reloads
                // with the default arguments.
                foreach (MyRideStudent student in _students)
                {
                    builder.OpenComponent<StudentCard>(33);
                    builder.AddComponentParameter(34, "Student", student);
                    builder.AddComponentParameter(35, "OnRefreshStudentCallback", EventCallback.Factory.Create(this, async () => await RefreshStudentCallback()));
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Wraps the body fragment in a div with bodyId inside a dialog template whose Identifier
        /// is what OpenDialogAsync later uses. Attributes and Class are left out when null. Because
        /// offsets up to +5 are used, callers must space base sequences at least six apart.
        /// </summary>
        private void RenderDialog(RenderTreeBuilder builder, int sequence, string identifier, string titleKey, string bodyId, RenderFragment body, Dictionary<string, object> attributes = null, string cssClass = null)
        {
            builder.OpenComponent<RenriraDialogTemplate>(sequence);
            builder.AddComponentParameter(sequence + 1, "Identifier", identifier);
            builder.AddComponentParameter(sequence + 2, "Title", Loc[titleKey].Value);
            if (attributes != null)
            {
                builder.AddComponentParameter(sequence + 3, "Attributes", attributes);
            }
            if (cssClass != null)
            {
                builder.AddComponentParameter(sequence + 4, "Class", cssClass);
            }
            builder.AddAttribute(sequence + 5, "BodyContent", (RenderFragment)(content =>
            {
                content.OpenElement(0, "div");
                content.AddAttribute(1, "id", bodyId);
                content.AddAttribute(2, CssScope);
                body(content);
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            if (OperatingSystem.IsBrowser())
            {
                // Only in the browser: a stored redirect that has not expired is removed first, so
                // it is not used again, and then followed.
                if ((await SimpleSettings.GetItem<string>("REDIRECT_URL")).TryGetSettingIfNotExpires(out string url))
                {
                    await SimpleSettings.RemoveItem("REDIRECT_URL");
                    // The true argument forces a full page load rather than in-app navigation.
                    NavigationManager?.NavigateTo(url, true);
                }
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The options are built before the fetch so the select has entries as soon as the list
            // appears. The listener is attached only after the first fetch finishes, and Dispose
            // detaches it.
            if (firstRender)
            {
                await ResetSelectBox();
                await RefreshStudentCallback(ForceRefresh, Review);

                // Attach our listener.
                StudentService.StudentListUpdateCallback += StudentListUpdateCallback;
            }
        }

        private Option<string> AddOption(string label, string value)
        {
            return new()
            {
                Value = value,
                Label = label
            };
        }

        /// <summary>
        /// Dispatches on the option value. The tablet check only flips one flag passed to
        /// OpenDialogAsync. Values with no matching case fall through to the re-render alone.
        /// </summary>
        private async Task ActionSelectedCallback(SelectValueEventArgs<string> args)
        {
            bool isTablet = await DeviceSettings.IsTabletAsync();
            switch (args.Value)
            {
                case "add":
                    // Always open a fresh copy.
                    await RenriraDialog.OpenDialogAsync("add-student", false, true, !isTablet, false, "renrira-dialog-move-target", false, null, null, default(DialogPositionType), true, "main-content--container");
                    // Setup runs after the dialog is opened and is skipped if the reference has
                    // not been captured yet.
                    if (_addStudentControlRef != null)
                    {
                        await _addStudentControlRef.SetupAsync();
                    }
                    break;
                case "share":
                    if (_shareStudentControl is not null)
                    {
                        // The dialog opens only when LoadControl returns true; otherwise nothing
                        // is shown.
                        _shareStudentControl.Students = _students;
                        if (await _shareStudentControl.LoadControl())
                        {
                            // always open a fresh copy.
                            await RenriraDialog.OpenDialogAsync("share-student-all", false, true, !isTablet, false, "renrira-dialog-move-target", false, null, null, default(DialogPositionType), true, "main-content--container");
                        }
                    }
                    break;
                case "optout":
                    if (_optoutStudentControl != null)
                    {
                        // Unlike the share action, the dialog opens even when the reference is
                        // null or the load result is not checked.
                        _optoutStudentControl.LoadControl();
                    }

                    // always open a fresh copy.
                    await RenriraDialog.OpenDialogAsync("optout-student-all", false, true, !isTablet, false, "renrira-dialog-move-target", false, null, null, default(DialogPositionType), true, "main-content--container");
                    break;
                case "remove":
                    if (_removeStudentControl != null)
                    {
                        _removeStudentControl.LoadControl();
                    }
                    // always open a fresh copy.
                    await RenriraDialog.OpenDialogAsync("remove-student", false, true, !isTablet, false, "renrira-dialog-move-target", false, null, null, default(DialogPositionType), true, "main-content--container");
                    break;
                case "close":
                    // Nothing to do... Just reset the select.
                    await ResetSelectBox();
                    break;
            }

            // Re-renders after every action so the select and any dialog state are redrawn.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The first tuple item marks success; a false value means nothing happens after the dialog
        /// closes. The second item, when true outside the browser, asks for an app rating.
        /// </summary>
        private async Task AddStudentCompleteCallback((bool, bool) args)
        {
            await RenriraDialog.CloseDialogAsync();

            if (!args.Item1)
            {
                // They must have canceled ... Nothing to do.
                return;
            }

            await RefreshStudentCallback(true);
            await InvokeAsync(StateHasChanged);

            // Rating failures are counted, sent to Sentry and logged, but not rethrown, so a
            // failed prompt does not affect the reloaded list.
            if (args.Item2 && OperatingSystem.IsBrowser() == false)
            {
                try
                {
                    SentrySdk.Metrics.EmitCounter("request_rating", 1);
                    await InvokeAsync(async () => await DeviceSettings.PerformAppRatingAsync().ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                    Logger.LogError(ex, "Error while asking for a rating");
                }
            }

        }

        /// <summary>
        /// The second tuple item is the text shown in a five-second toast after the list reloads
        /// with the cache skipped.
        /// </summary>
        private async Task ShareStudentCompleteCallback((bool, string) args)
        {
            await RenriraDialog.CloseDialogAsync();

            if (!args.Item1)
            {
                //They must have canceled ... Nothing to do.
                return;
            }

            await RefreshStudentCallback(true);
            await RenriraToast.ShowAsync(args.Item2, string.Empty, 5000, PopupPlacement.BelowStart);
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// No explicit re-render is needed here, because RefreshStudentCallback already renders
        /// both before and after the fetch.
        /// </summary>
        private async Task OptOutStudentCompleteCallback(bool studentOptedOut)
        {
            //Close Dialog...
            await RenriraDialog.CloseDialogAsync();
            if (!studentOptedOut)
            {
                //They must have canceled ... Nothing to do.
                return;
            }
            //Reload the page.
            await RefreshStudentCallback(true);
            //Show Toast
            await RenriraToast.ShowAsync(Loc["studentOptOutSuccess"], string.Empty, 5000, PopupPlacement.BelowStart);
        }

        /// <summary>
        /// Only closes the dialog; the list is left as it is.
        /// </summary>
        private async Task OptOutStudentCancelCallback()
        {
            // Close Dialog...
            await RenriraDialog.CloseDialogAsync();
        }

        /// <summary>
        /// On success, reloads with the cache skipped; the refresh's own render passes update the
        /// grid.
        /// </summary>
        private async Task RemoveStudentCompleteCallback(bool studentRemoved)
        {
            await RenriraDialog.CloseDialogAsync();

            if (!studentRemoved)
            {
                // They must have canceled ... Nothing to do.
                return;
            }

            await RefreshStudentCallback(true);
        }

        /// <summary>
        /// Renders twice: once with _loading set, to show placeholders, and once with the fetched
        /// list. For example, a first load with ForceRefresh and Review both true skips the cache
        /// and then asks for a rating on a non-browser platform.
        /// </summary>
        private async ValueTask RefreshStudentCallback(bool skipCache = false, bool promptForReview = false)
        {
            _loading = true;
            await InvokeAsync(StateHasChanged);

            IList<MyRideStudent> students = await StudentService.GetMyStudentsAsync(skipCache);
            _students = students;
            _loading = false;
            await InvokeAsync(StateHasChanged);

            if (promptForReview && OperatingSystem.IsBrowser() == false)
            {
                try
                {
                    // App rating... ask if they are happy with the app.
                    SentrySdk.Metrics.EmitCounter("request_rating", 1);
                    // Runs through InvokeAsync so the platform rating prompt starts from the
                    // component's dispatcher.
                    await InvokeAsync(async () => await DeviceSettings.PerformAppRatingAsync().ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                    Logger.LogError(ex, "Error while asking for a rating");
                }
            }
        }

        /// <summary>
        /// Handles pushes from the student service by replacing the list outright. A null Students
        /// value is logged as 0 and makes the page show placeholders again.
        /// </summary>
        private async void StudentListUpdateCallback(object sender, StudentEventArgs args)
        {
            Logger.LogInformation("Student List Update Received: {0} students", args.Students?.Count ?? 0);
            _students = args.Students;

            // Rebuilding the options also re-renders through InvokeAsync, which is what brings the
            // new list onto the screen.
            await ResetSelectBox();
        }

        /// <summary>
        /// Refills the shared options list in place. With opt-out disabled for the district the
        /// options are add, share and remove; with it enabled, opt-out is inserted before remove.
        /// </summary>
        private async ValueTask ResetSelectBox()
        {
            // Add the options and manually reset the select control.
            _actionOptions.Clear();
            _actionOptions.Add(AddOption(Loc["mystuAddStudent"], "add"));
            _actionOptions.Add(AddOption(Loc["mystuShareStudents"], "share"));
            if (DistrictInformationService.IsOptOutEnabled())
            {
                _actionOptions.Add(AddOption(Loc["myStuOptOutStudents"], "optout"));
            }
            _actionOptions.Add(AddOption(Loc["mystuRemoveStudents"], "remove"));

            // This executes the set in the browser.
            await InvokeAsync(StateHasChanged);
        }


        /// <summary>
        /// Detaches the handler so the service stops calling into this page after it is removed.
        /// </summary>
        public void Dispose()
        {
            StudentService.StudentListUpdateCallback -= StudentListUpdateCallback;
        }
    }
}
