// Stands in for the GalroRix API's form endpoints: the forms open to a user, public forms by their public id,
// form responses (signed-in and public), and a user's responses.
using System.Text.Json;
using GalroRix.Models;

namespace GalroRix.Api;

/// <summary>
/// Adds form and form-response handlers to the given route group; each finds the caller's user and
/// district through context.Caller() and works on store.Responses and the district's forms under
/// store.Sync. Refusal opens a form only when it is active and DateTime.Now lies in its effective
/// window, while saved responses take Store.Now as their time. Save runs its checks in order:
/// Refusal; AnswersRequired, which parses the response JSON and matches required controls by name;
/// for a non-public form with students, each chosen student must be one of the user's unshared
/// students; for a single-response form, no earlier response by the user may cover the same
/// student, or, without students, any earlier response at all. Save then stores one response per
/// chosen student, each with its own store.NextId(), or one with no student. For example, Students
/// 4 and 7 plus StudentId 4 reduce to [4, 7] and give two stored responses.
/// </summary>
public static class Forms
{
    public static void Map(RouteGroupBuilder api)
    {
        // Forms of the district open today that the user can still answer; a form that includes students lists
        // the user's students that have no response yet.
        api.MapGet("/form", (HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            if (caller.District is null)
            {
                return Answers.NoDistrict();
            }

            lock (store.Sync)
            {
                var user = caller.User!;
                if (!caller.District.Config.FormsEnabled)
                {
                    return Results.Json(new List<Form>());
                }

                var students = store.StudentsOf(user, caller.District).Where(s => !s.Shared && s.Student.Active)
                    .Select(s => store.BuildStudent(s.Student, user, caller.District, false)).ToList();
                var forms = new List<Form>();
                foreach (var form in caller.District.Forms.Where(f => Refusal(f) == ErrorCodes.Success))
                {
                    var mine = ResponsesOf(store, user, form.FormId).ToList();
                    if (form.ShouldStudentBeIncluded)
                    {
                        var left = students.Where(s => form.IsMultiResponse || !mine.Any(r => r.StudentId == s.StudentId || r.Students?.Any(x => x.StudentId == s.StudentId) == true)).ToList();
                        if (left.Count > 0)
                        {
                            forms.Add(store.BuildForm(form, left));
                        }
                    }
                    else if (form.IsMultiResponse || mine.Count == 0)
                    {
                        forms.Add(store.BuildForm(form));
                    }
                }

                return Results.Json(forms);
            }
        });

        // A form by its public id, in the district of the call: anonymous callers get public forms only.
        api.MapGet("/form/{id:guid}", (Guid id, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            lock (store.Sync)
            {
                var form = caller.District?.Forms.FirstOrDefault(f => f.PublicId == id);
                if (form is null || !caller.District!.Config.FormsEnabled)
                {
                    return Answers.Error(ErrorCodes.DISTRICT_FORM_NOT_FOUND, StatusCodes.Status404NotFound);
                }

                if (caller.User is null && !(form.IsPublic && caller.District.Config.AllowPublicForms))
                {
                    return Answers.Error(ErrorCodes.NO_ACCESS_TO_DISTRICT, StatusCodes.Status403Forbidden);
                }

                var refusal = Refusal(form);
                if (refusal == ErrorCodes.Success && caller.User is not null && !form.IsMultiResponse && !form.ShouldStudentBeIncluded && ResponsesOf(store, caller.User, form.FormId).Any())
                {
                    refusal = ErrorCodes.UserAccessNotAllowed;
                }

                if (refusal != ErrorCodes.Success)
                {
                    return Answers.Error(refusal);
                }

                var students = caller.User is not null && form.ShouldStudentBeIncluded && !form.IsPublic
                    ? store.StudentsOf(caller.User, caller.District).Where(s => !s.Shared).Select(s => store.BuildStudent(s.Student, caller.User, caller.District, false)).ToList()
                    : null;
                return Results.Json(store.BuildForm(form, students));
            }
        }).AllowAnonymous();

        api.MapGet("/form/ispublic/{id:guid}", (Guid id, HttpContext context, Store store) =>
        {
            var district = context.Caller().District;
            lock (store.Sync)
            {
                var form = district?.Forms.FirstOrDefault(f => f.PublicId == id);
                return Results.Json(form is not null && form.IsPublic && district!.Config.AllowPublicForms && district.Config.FormsEnabled);
            }
        }).AllowAnonymous();

        api.MapGet("/formResponse", (HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            lock (store.Sync)
            {
                return Results.Json(store.Responses.Where(r => r.District == caller.District?.Guid && r.Response.ExtUserGuid == caller.User!.UserGuid)
                    .Select(r => r.Response).OrderByDescending(r => r.Submitted).ToList());
            }
        });

        api.MapGet("/formResponse/{id:int}", (int id, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            lock (store.Sync)
            {
                var found = store.Responses.FirstOrDefault(r => r.Response.FormResponseId == id && r.Response.ExtUserGuid == caller.User!.UserGuid);
                return found is null ? Answers.Error(ErrorCodes.FORM_RESPONSE_NOT_FOUND, StatusCodes.Status404NotFound) : Results.Json(found.Response);
            }
        });

        api.MapPost("/formResponse", (FormResponse response, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            lock (store.Sync)
            {
                var form = caller.District?.Forms.FirstOrDefault(f => f.FormId == response.FormId);
                return form is null
                    ? Answers.Error(ErrorCodes.DISTRICT_FORM_NOT_FOUND, StatusCodes.Status404NotFound)
                    : Save(store, caller, form, response, publicSubmission: false);
            }
        });

        api.MapPost("/formResponse/{id:guid}", (Guid id, FormResponse response, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            lock (store.Sync)
            {
                var form = caller.District?.Forms.FirstOrDefault(f => f.PublicId == id);
                if (form is null || !caller.District!.Config.AllowPublicForms)
                {
                    return Answers.Error(ErrorCodes.DISTRICT_FORM_NOT_FOUND, StatusCodes.Status404NotFound);
                }

                if (caller.User is null && !form.IsPublic)
                {
                    return Answers.Error(ErrorCodes.NO_ACCESS_TO_DISTRICT, StatusCodes.Status403Forbidden);
                }

                response.FormId = form.FormId;
                return Save(store, caller, form, response, publicSubmission: true);
            }
        }).AllowAnonymous();
    }

    static ErrorCodes Refusal(FormSeed form)
    {
        var now = DateTime.Now;
        return !form.Active ? ErrorCodes.FORM_INACTIVE
            : form.EffectiveStart > now ? ErrorCodes.FormNotYetAvailable
            : form.EffectiveEnd < now ? ErrorCodes.FormLinkExpired
            : ErrorCodes.Success;
    }

    static IEnumerable<FormResponse> ResponsesOf(Store store, UserRecord user, int formId) =>
        store.Responses.Select(r => r.Response).Where(r => r.FormId == formId && r.ExtUserGuid == user.UserGuid);

    /// <summary>Checks the form is open, the response answers its required controls (by name) and its students are the user's; stores it.</summary>
    static IResult Save(Store store, Caller caller, FormSeed form, FormResponse response, bool publicSubmission)
    {
        var refusal = Refusal(form);
        if (refusal != ErrorCodes.Success)
        {
            return Answers.Error(refusal);
        }

        if (string.IsNullOrWhiteSpace(response.Response) || !AnswersRequired(form.Structure, response.Response))
        {
            return Answers.Error(ErrorCodes.FORM_RESPONSE_IS_NULL);
        }

        var user = caller.User;
        var district = caller.District!;
        var students = new List<MyRideStudent>();
        if (form.ShouldStudentBeIncluded && !form.IsPublic && user is not null)
        {
            var mine = store.StudentsOf(user, district).Where(s => !s.Shared).ToDictionary(s => s.Student.StudentId, s => s.Student);
            var chosen = (response.Students ?? []).Select(s => s.StudentId).Append(response.StudentId ?? 0).Where(id => id != 0).Distinct().ToList();
            if (chosen.Count == 0)
            {
                return Answers.Error(ErrorCodes.NO_STUDENT_PROVIDED);
            }

            if (chosen.Any(id => !mine.ContainsKey(id)))
            {
                return Answers.Error(ErrorCodes.STUDENT_NOT_ASSOCIATED_TO_USER);
            }

            students = chosen.Select(id => store.BuildStudent(mine[id], user, district, false)).ToList();
        }

        if (user is not null && !form.IsMultiResponse)
        {
            var earlier = ResponsesOf(store, user, form.FormId).ToList();
            var repeated = form.ShouldStudentBeIncluded && students.Count > 0
                ? students.Any(s => earlier.Any(r => r.StudentId == s.StudentId || r.Students?.Any(x => x.StudentId == s.StudentId) == true))
                : earlier.Count > 0;
            if (repeated)
            {
                return Answers.Error(ErrorCodes.UserAccessNotAllowed);
            }
        }

        foreach (var student in students.Count > 0 ? students.Select(s => (MyRideStudent?)s) : [null])
        {
            store.Responses.Add(new StoredResponse(district.Guid, new FormResponse
            {
                FormResponseId = store.NextId(),
                FormId = form.FormId,
                Response = response.Response,
                StudentId = student?.StudentId,
                ExtUserGuid = user?.UserGuid,
                Submitted = Store.Now,
                PublicSubmission = publicSubmission,
                ResponderEmail = user?.Email ?? response.ResponderEmail,
                Form = store.BuildForm(form),
                Student = student,
                Students = student is null ? [] : [student]
            }));
        }

        return Results.Json(true);
    }

    /// <summary>Every control the form marks required has a value (or a selected value) in the response, matched by name.</summary>
    static bool AnswersRequired(JsonElement structure, string response)
    {
        JsonElement answers;
        try
        {
            answers = JsonDocument.Parse(response).RootElement;
        }
        catch (JsonException)
        {
            return false;
        }

        if (answers.ValueKind != JsonValueKind.Array || structure.ValueKind != JsonValueKind.Array)
        {
            return false;
        }

        foreach (var control in structure.EnumerateArray())
        {
            if (!control.TryGetProperty("required", out var required) || required.ValueKind != JsonValueKind.True || !control.TryGetProperty("name", out var name))
            {
                continue;
            }

            var answer = answers.EnumerateArray().FirstOrDefault(a => a.TryGetProperty("name", out var n) && n.GetString() == name.GetString());
            if (answer.ValueKind != JsonValueKind.Object)
            {
                return false;
            }

            var hasValue = answer.TryGetProperty("value", out var value) && value.ValueKind == JsonValueKind.String && !string.IsNullOrWhiteSpace(value.GetString());
            var hasSelection = answer.TryGetProperty("values", out var values) && values.ValueKind == JsonValueKind.Array
                && values.EnumerateArray().Any(v => v.TryGetProperty("selected", out var s) && s.ValueKind == JsonValueKind.True);
            if (!hasValue && !hasSelection)
            {
                return false;
            }
        }

        return true;
    }
}
