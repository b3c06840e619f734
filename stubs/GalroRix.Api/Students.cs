// Stands in for the GalroRix API's student endpoints: the user's students, association rules (find a student by
// answering them), adding and removing students, sharing them by e-mail, opting them out, and their scans.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using GalroRix.Models;

namespace GalroRix.Api;

public static class Students
{
    const int RuleFailuresBeforeTooMany = 5;
    const int RuleFailuresBeforeLock = 10;
    const int MaxLinksPerStudent = 4;
    static readonly TimeSpan RuleFailureWindow = TimeSpan.FromMinutes(15);

    public static void Map(RouteGroupBuilder api)
    {
        api.MapGet("/student", (HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            if (caller.District is null)
            {
                return Answers.NoDistrict();
            }

            lock (store.Sync)
            {
                return Results.Json(store.StudentsOf(caller.User!, caller.District)
                    .Select(s => store.BuildStudent(s.Student, caller.User!, caller.District, s.Shared))
                    .OrderBy(s => s.FirstName).ToList());
            }
        });

        api.MapGet("/rule", (HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            if (caller.District is null)
            {
                return Answers.NoDistrict();
            }

            lock (store.Sync)
            {
                if (Failures(caller.User!) >= RuleFailuresBeforeLock)
                {
                    return Answers.Error(ErrorCodes.FAILED_RULE_LIMIT_REACHED, StatusCodes.Status423Locked);
                }

                return caller.District.Rules.Count == 0
                    ? Answers.Error(ErrorCodes.AddStudentNoOrgsOrRules)
                    : Results.Json(caller.District.Rules.OrderBy(r => r.Sequence).Select(r => Rule(r, caller.District)));
            }
        });

        // Finds the one student of the district whose data matches every answer; AddStudentNotFoundError reads the
        // 400 body as an ErrorCodes value, 409 means already linked, 429 too many tries, 423 locked.
        api.MapPost("/rule", (List<AssociationRule> answers, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            if (caller.District is null)
            {
                return Answers.NoDistrict();
            }

            lock (store.Sync)
            {
                var user = caller.User!;
                var failures = Failures(user);
                if (failures >= RuleFailuresBeforeLock)
                {
                    return Answers.Error(ErrorCodes.FAILED_RULE_LIMIT_REACHED, StatusCodes.Status423Locked);
                }

                if (failures >= RuleFailuresBeforeTooMany)
                {
                    return Answers.Error(ErrorCodes.FAILED_RULE_LIMIT_REACHED, StatusCodes.Status429TooManyRequests);
                }

                if (answers.Count == 0)
                {
                    return Answers.Error(ErrorCodes.AddStudentNoRulesProvided);
                }

                var rules = caller.District.Rules;
                if (rules.Any(r => r.Required != false && string.IsNullOrWhiteSpace(Answer(answers, r))))
                {
                    return Answers.Error(ErrorCodes.AddStudentNotAllRulesHaveAnswer);
                }

                if (rules.Any(r => r.ColumnName == "BirthDate" && Answer(answers, r) is { Length: > 0 } date && !DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out _)))
                {
                    return Answers.Error(ErrorCodes.AddStudentAnswersDontMatchPleaseCheckAnswers);
                }

                var matches = store.Data.Students.Where(s => s.District == caller.District.Guid && rules.All(r => Matches(store, caller.District, s, r, answers))).ToList();
                if (matches.Count != 1)
                {
                    user.RuleFailures.Add(DateTime.UtcNow);
                    return Answers.Error(matches.Count == 0 ? ErrorCodes.NoStudentsMatched : ErrorCodes.AddStudentMoreThanOneStudentFound);
                }

                var student = matches[0];
                if (store.Owns(user, student.StudentId))
                {
                    return Answers.Error(ErrorCodes.AddStudentAlreadyAssociatedToUser, StatusCodes.Status409Conflict);
                }

                var refusal = !student.Active ? ErrorCodes.StudentNotViewable2
                    : store.SharedWith(user, student.StudentId) ? ErrorCodes.StudentAlreadySharedToYou
                    : store.Data.Links.Count(l => l.StudentId == student.StudentId) >= MaxLinksPerStudent ? ErrorCodes.StudentAlreadyAssociated2
                    : ErrorCodes.Success;
                if (refusal != ErrorCodes.Success)
                {
                    return Answers.Error(refusal);
                }

                user.RuleFailures.Clear();
                var key = Store.NewKey();
                store.RuleSessions[key] = new RuleSession(user.UserGuid, student.StudentId, DateTime.UtcNow.AddMinutes(10));
                return Results.Json(new MyRideStudent
                {
                    StudentId = student.StudentId,
                    UniqueId = student.UniqueId,
                    FirstName = student.FirstName,
                    LastName = student.LastName,
                    GradeName = store.Grade(student.GradeId)?.GradeName,
                    LocationName = store.School(caller.District, student.SchoolId)?.LocationName,
                    RuleLookupSessionKey = key
                });
            }
        });

        // Adds the student found through the rules (its RuleLookupSessionKey proves it); answers whether to prompt for a review.
        api.MapPost("/student", (MyRideStudent request, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                if (store.Owns(user, request.StudentId))
                {
                    return Answers.Error(ErrorCodes.AddStudentAlreadyAssociatedToUser, StatusCodes.Status409Conflict);
                }

                if (request.RuleLookupSessionKey is null || !store.RuleSessions.TryGetValue(request.RuleLookupSessionKey, out var session)
                    || session.UserGuid != user.UserGuid || session.StudentId != request.StudentId || session.Expires < DateTime.UtcNow)
                {
                    return Answers.Error(ErrorCodes.STUDENT_SESSION_NOT_VERIFIED);
                }

                store.RuleSessions.Remove(request.RuleLookupSessionKey);
                store.Data.Links.Add(new LinkRecord { UserGuid = user.UserGuid, StudentId = request.StudentId });
                return Answers.Text(store.Data.Links.Count(l => l.UserGuid == user.UserGuid) >= 2 ? "true" : "false");
            }
        });

        // Removes a student from the user: the user's own link, or the share made to the user's e-mail.
        api.MapDelete("/student/{studentId:int}", (int studentId, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var removed = store.Data.Links.RemoveAll(l => l.UserGuid == user.UserGuid && l.StudentId == studentId);
                removed += store.Data.Shares.RemoveAll(s => s.StudentId == studentId && s.Email.Equals(user.Email, StringComparison.OrdinalIgnoreCase));
                if (removed == 0)
                {
                    return Answers.Error(ErrorCodes.STUDENT_NOT_ASSOCIATED_TO_USER, StatusCodes.Status404NotFound);
                }

                store.Data.Shares.RemoveAll(s => s.StudentId == studentId && s.FromUser == user.UserGuid);
                return Answers.Text(studentId);
            }
        });

        api.MapGet("/share/{studentId:int}", (int studentId, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var refusal = CanShare(store, user, studentId);
                return refusal ?? Results.Json(store.Data.Shares.Where(s => s.StudentId == studentId && s.FromUser == user.UserGuid).Select(s => s.Email).ToList());
            }
        });

        // ShareStudentControl sends every e-mail it shows for the student (old and new); the new ones are added.
        api.MapPut("/share/{studentId:int}", (int studentId, List<string> emails, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var caller = context.Caller();
                var user = caller.User!;
                var refusal = CanShare(store, user, studentId);
                if (refusal is not null)
                {
                    return refusal;
                }

                var cleaned = emails.Select(e => e.Trim()).Where(e => e.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                if (cleaned.Count == 0)
                {
                    return Answers.Error(ErrorCodes.NO_EMAILS_PROVIDED);
                }

                if (cleaned.Any(e => !Regex.IsMatch(e, RegexConstants.Email) || e.Equals(user.Email, StringComparison.OrdinalIgnoreCase)))
                {
                    return Answers.Error(ErrorCodes.INVALID_EMAIL_PROVIDED);
                }

                var existing = store.Data.Shares.Where(s => s.StudentId == studentId && s.FromUser == user.UserGuid).Select(s => s.Email).ToList();
                var added = cleaned.Where(e => !existing.Contains(e, StringComparer.OrdinalIgnoreCase)).ToList();
                var max = caller.District?.Config.MaxShareEmails ?? 0;
                if (max > 0 && existing.Count + added.Count > max)
                {
                    return Answers.Error("You cannot share the student with that many emails");
                }

                var student = store.Student(studentId)!;
                foreach (var email in added)
                {
                    store.Data.Shares.Add(new ShareRecord { StudentId = studentId, FromUser = user.UserGuid, Email = email });
                    store.Send(email, $"{user.Name} shared {student.FirstName} {student.LastName} with you",
                        $"Sign in to GalroRix with {email} to see {student.FirstName}'s transportation.");
                }

                return Answers.Text(added.Count);
            }
        });

        api.MapDelete("/share/{studentId:int}", (int studentId, [FromBody] List<string> emails, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var refusal = CanShare(store, user, studentId);
                if (refusal is not null)
                {
                    return refusal;
                }

                var removed = store.Data.Shares.RemoveAll(s => s.StudentId == studentId && s.FromUser == user.UserGuid
                    && emails.Contains(s.Email, StringComparer.OrdinalIgnoreCase));
                return removed == 0 ? Answers.Error(ErrorCodes.NO_EMAILS_PROVIDED) : Answers.Text(removed);
            }
        });

        api.MapPost("/optout", (List<StudentOptOut> optOuts, HttpContext context, Store store) => OptOut(optOuts, context, store));
        api.MapPut("/optout", (StudentOptOut optOut, HttpContext context, Store store) => OptOut([optOut], context, store));

        api.MapGet("/scan/{studentId:int}", (int studentId, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var caller = context.Caller();
                var student = store.Student(studentId);
                if (student is null || !(store.Owns(caller.User!, studentId) || store.SharedWith(caller.User!, studentId)))
                {
                    return Answers.Error(ErrorCodes.STUDENT_NOT_ASSOCIATED_TO_USER, StatusCodes.Status404NotFound);
                }

                return Results.Json(store.ScansOf(student, store.District(student.District)!));
            }
        });
    }

    static DateTime? Local(DateTime? date) => date is null ? null : DateTime.SpecifyKind(date.Value.Date, DateTimeKind.Unspecified);

    static int Failures(UserRecord user)
    {
        user.RuleFailures.RemoveAll(f => f < DateTime.UtcNow - RuleFailureWindow);
        return user.RuleFailures.Count;
    }

    static AssociationRule Rule(AssociationRule rule, DistrictRecord district)
    {
        rule.ParentPortalDistrictGuid = Guid.Parse(district.Guid);
        rule.Answer = null;
        rule.SelectedLookupItem = null;
        return rule;
    }

    static string? Answer(List<AssociationRule> answers, AssociationRule rule)
    {
        var answer = answers.FirstOrDefault(a => a.AssociationRuleId == rule.AssociationRuleId)
            ?? answers.FirstOrDefault(a => a.ColumnName == rule.ColumnName);
        return answer?.SelectedLookupItem?.Id?.ToString() ?? answer?.Answer;
    }

    /// <summary>Compares an answer with the student's value for the rule's column: text ignoring case and spaces, dates as dates, lists by option.</summary>
    static bool Matches(Store store, DistrictRecord district, StudentRecord student, AssociationRule rule, List<AssociationRule> answers)
    {
        var answer = answers.FirstOrDefault(a => a.AssociationRuleId == rule.AssociationRuleId) ?? answers.FirstOrDefault(a => a.ColumnName == rule.ColumnName);
        if (answer is null)
        {
            return rule.Required == false;
        }

        switch (rule.ColumnName)
        {
            case "BirthDate":
                return DateTime.TryParse(answer.Answer, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                    && date.Date == student.BirthDate.Date;
            case "LocationId":
                var option = rule.Options?.FirstOrDefault(o => o.Id == answer.SelectedLookupItem?.Id)
                    ?? rule.Options?.FirstOrDefault(o => string.Equals(o.Value, answer.Answer?.Trim(), StringComparison.OrdinalIgnoreCase));
                return option?.Id == student.SchoolId;
            default:
                var value = rule.ColumnName switch
                {
                    "UniqueId" => student.UniqueId,
                    "FirstName" => student.FirstName,
                    "LastName" => student.LastName,
                    "Zip" => student.Address.Zip,
                    _ => null
                };
                return value is not null && string.Equals(value.Replace(" ", ""), answer.Answer?.Replace(" ", ""), StringComparison.OrdinalIgnoreCase);
        }
    }

    static IResult? CanShare(Store store, UserRecord user, int studentId)
    {
        if (store.Student(studentId) is null || !(store.Owns(user, studentId) || store.SharedWith(user, studentId)))
        {
            return Answers.Error(ErrorCodes.STUDENT_NOT_ASSOCIATED_TO_USER, StatusCodes.Status404NotFound);
        }

        return store.Owns(user, studentId) ? null : Answers.Error(ErrorCodes.SHARING_DISABLED, StatusCodes.Status403Forbidden);
    }

    /// <summary>
    /// Records opt-outs (StudentOptOutStatusId 2) and opt-ins (1) for the user's students, checking the district's
    /// minimum opt-out period; an opt-in takes effect after the district's notice days.
    /// </summary>
    static IResult OptOut(List<StudentOptOut> optOuts, HttpContext context, Store store)
    {
        var caller = context.Caller();
        if (caller.District is null)
        {
            return Answers.NoDistrict();
        }

        lock (store.Sync)
        {
            var config = caller.District.Config;
            if (!config.StudentOptOutEnabled)
            {
                return Answers.Error(ErrorCodes.UNABLE_TO_GET_DISTRICT_CONFIGURATION, StatusCodes.Status403Forbidden);
            }

            if (optOuts.Count == 0)
            {
                return Answers.Error(ErrorCodes.NO_STUDENTS_OPT_OUTS_PROVIDED);
            }

            var today = Store.Today;
            foreach (var optOut in optOuts)
            {
                if (!store.Owns(caller.User!, optOut.StudentId) && !store.SharedWith(caller.User!, optOut.StudentId))
                {
                    return Answers.Error(ErrorCodes.STUDENT_NOT_ASSOCIATED_TO_USER);
                }

                if (optOut.StudentOptOutStatusId is not ((int)Store.OptInCode or (int)Store.OptOutCode))
                {
                    return Answers.Error(ErrorCodes.INVALID_OPT_OUT_DATES);
                }

                var start = optOut.StartDate?.Date ?? today;
                var end = optOut.EndDate?.Date ?? StudentOptOut.SqlSafeDateTimeMaxValue;
                if (start < today.AddDays(-1) || end < start)
                {
                    return Answers.Error(ErrorCodes.INVALID_OPT_OUT_DATES);
                }

                if (optOut.StudentOptOutStatusId == (int)Store.OptOutCode && end != StudentOptOut.SqlSafeDateTimeMaxValue
                    && (end - start).TotalDays <= config.MinLengthOptOutPeriod)
                {
                    return Answers.Error(ErrorCodes.INVALID_OPT_OUT_PERIOD);
                }
            }

            foreach (var optOut in optOuts)
            {
                var optIn = optOut.StudentOptOutStatusId == (int)Store.OptInCode;
                store.OptOuts.Add(new StudentOptOut
                {
                    StudentOptOutId = store.NextId(),
                    StudentId = optOut.StudentId,
                    StartDate = optIn ? today.AddDays(config.MinNumberDaysNoticeOptIn) : Local(optOut.StartDate) ?? today,
                    EndDate = optIn ? null : Local(optOut.EndDate),
                    UserGuid = caller.User!.UserGuid,
                    StudentOptOutStatusId = optOut.StudentOptOutStatusId,
                    StudentOptOutConfirmedStatusId = optOut.StudentOptOutStatusId,
                    CreatedDate = DateTime.UtcNow
                });
            }

            return Answers.Text(optOuts.Count);
        }
    }
}
