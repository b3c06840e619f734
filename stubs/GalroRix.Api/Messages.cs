// Stands in for the GalroRix API's message center and feedback endpoints: message categories and types,
// messages filtered by a MessageFilter, sending a message to the district, and feedback.
using GalroRix.Models;

namespace GalroRix.Api;

public static class Messages
{
    /// <summary>Directions of the messages a parent sent to the district (MessageCenter's "sent" tab); the others were received.</summary>
    static readonly string[] SentDirections = ["IncomingEmail", "InboundEmail"];

    public static void Map(RouteGroupBuilder api)
    {
        // x-version 2.0 (the client's header) answers the categories with their descriptions.
        api.MapGet("/message/categories", (HttpContext context, Store store) =>
        {
            var v2 = double.TryParse(context.Request.Headers["x-version"], System.Globalization.CultureInfo.InvariantCulture, out var version) && version >= 2;
            return Results.Json(store.Data.MessageCategories.Select(c => new MessageCategory
            {
                PortalMsgCategoryId = c.PortalMsgCategoryId,
                CategoryName = c.CategoryName,
                CategoryDescription = v2 ? c.CategoryDescription : null
            }));
        });

        api.MapGet("/message/types", (Store store) => Results.Json(store.Data.MessageTypes));

        api.MapPost("/message/filter", (MessageFilter filter, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            if (caller.District is null)
            {
                return Answers.NoDistrict();
            }

            lock (store.Sync)
            {
                var user = caller.User!;
                var districtGuid = Guid.Parse(caller.District.Guid);
                var to = filter.ToDate?.Date.AddDays(1);
                var mine = store.Messages.Where(m => m.ParentPortalDistrictGuid == districtGuid
                    && (SentDirections.Contains(m.PortalMsgDirection) ? m.FromUserGuid == user.UserGuid : string.Equals(m.ToAddresses, user.Email, StringComparison.OrdinalIgnoreCase)));
                var filtered = mine.Where(m => SentDirections.Contains(m.PortalMsgDirection)
                        ? filter.CategoryIds.Count == 0 || filter.CategoryIds.Contains(m.PortalMsgCategoryId ?? 0)
                        : filter.PortalTypeIds.Count == 0 || filter.PortalTypeIds.Contains(m.PortalTypeId))
                    .Where(m => filter.FromDate is null || m.AddDate?.ToLocalTime() >= filter.FromDate.Value.Date)
                    .Where(m => to is null || m.AddDate?.ToLocalTime() < to)
                    .Where(m => string.IsNullOrWhiteSpace(filter.Keyword)
                        || $"{m.Subject} {m.Content} {m.CategoryName}".Contains(filter.Keyword.Trim(), StringComparison.OrdinalIgnoreCase));
                Func<Message, object?> key = (filter.SortBy ?? "").ToLowerInvariant() switch
                {
                    "category" or "categoryname" => m => m.CategoryName,
                    "subject" => m => m.Subject,
                    _ => m => m.AddDate
                };
                var sorted = filter.Ascending ? filtered.OrderBy(key) : filtered.OrderByDescending(key);
                var page = filter.PageSize > 0 ? sorted.Skip(Math.Max(0, (filter.PageNumber ?? 1) - 1) * filter.PageSize).Take(filter.PageSize) : sorted;
                return Results.Json(page.ToList());
            }
        });

        api.MapPost("/message", (Message message, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            if (caller.District is null)
            {
                return Answers.NoDistrict();
            }

            lock (store.Sync)
            {
                var user = caller.User!;
                var category = store.Data.MessageCategories.FirstOrDefault(c => c.PortalMsgCategoryId == message.PortalMsgCategoryId);
                if (string.IsNullOrWhiteSpace(message.Content) || message.Content.Length > 1000)
                {
                    return Answers.Error(ErrorCodes.NO_MESSAGE_BODY);
                }

                if (category is null)
                {
                    return Answers.Error(ErrorCodes.MESSAGE_CATEGORY_NOT_FOUND);
                }

                var student = message.StudentId is int id ? store.StudentsOf(user, caller.District).Select(s => s.Student).FirstOrDefault(s => s.StudentId == id) : null;
                if (student is null)
                {
                    return Answers.Error(ErrorCodes.STUDENT_NOT_ASSOCIATED_TO_USER);
                }

                var sent = new Message
                {
                    PortalMsgLogId = store.NextId(),
                    FromAddress = user.Email,
                    FromUserGuid = user.UserGuid,
                    ToAddresses = caller.District.Info.Contact?.Email,
                    Subject = $"{category.CategoryName}: {student.FirstName} {student.LastName}",
                    Content = message.Content.Trim(),
                    Language = message.Language ?? "en",
                    PortalMsgDirection = "InboundEmail",
                    PortalTypeId = store.Data.MessageTypes.FirstOrDefault(t => t.TypeName == "Email")?.PortalTypeId ?? 0,
                    PortalMsgCategoryId = category.PortalMsgCategoryId,
                    CategoryName = category.CategoryName,
                    ParentPortalDistrictGuid = Guid.Parse(caller.District.Guid),
                    StudentId = student.StudentId,
                    AddDate = DateTime.UtcNow
                };
                store.Messages.Add(sent);
                store.Send(sent.ToAddresses ?? "district", sent.Subject, sent.Content);
                return Answers.Text(sent.PortalMsgLogId);
            }
        });

        api.MapPost("/feedback", (FeedbackSubmission submission, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var caller = context.Caller();
                store.Feedback.Add(new Feedback(caller.User!.UserGuid, caller.District?.Guid ?? "", submission, DateTime.UtcNow));
                if (submission.IsContactAllowed)
                {
                    store.Send("support@galrorix.example", $"Feedback ({submission.FeedbackType}, {submission.Rating}/5) from {caller.User.Email}", submission.Feedback ?? "");
                }

                return Answers.Text(store.Feedback.Count);
            }
        });
    }
}
