// Stands in for the GalroRix API's account endpoints: the current user, profile update with an e-mail change code,
// password change, account deletion, resending the confirmation e-mail, and two-step sign-in (TOTP, RFC 6238 via Otp.NET).
using System.Text;
using System.Text.Json;
using GalroRix.Models;
using OtpNet;

namespace GalroRix.Api;

public static class Users
{
    const int MaxConfirmationSends = 3;
    const int MaxVerificationAttempts = 5;
    static readonly TimeSpan ConfirmationWindow = TimeSpan.FromMinutes(15);
    static readonly string[] MfaTypes = ["none", "SOFTWARE_TOKEN_MFA", "EMAIL_OTP", "SMS_OTP"];

    public static void Map(RouteGroupBuilder api)
    {
        api.MapGet("/user", (HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                return Results.Json(new MyRideUser
                {
                    UserGuid = user.UserGuid,
                    Groups = user.Districts.Select(store.District).Where(d => d is not null)
                        .Select(d => new MyRideUserGroup(d!.Guid, d.Info.DistrictName!, d.Config.ProxyLocation ?? "")).ToList(),
                    FirstName = user.FirstName,
                    LastName = user.LastName,
                    Email = user.Email,
                    IsBetaUser = user.IsBetaUser,
                    // Stored as sent (+1 and ten digits); Settings shows and checks the ten digits (IsValidPhoneNumber).
                    PhoneNumber = user.PhoneNumber is { } phone && phone.StartsWith("+1") ? phone[2..] : user.PhoneNumber,
                    AvailableMfaOptions = user.MfaOptions,
                    SelectedMfa = user.SelectedMfa
                });
            }
        });

        // Settings sends only the changed fields. Names and phone change at once; a new e-mail waits for the code
        // sent to it (400 "ProfileVerificationError" opens the verification dialog).
        api.MapPut("/user", (MyRideUser update, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                if (string.IsNullOrWhiteSpace(update.FirstName) && string.IsNullOrWhiteSpace(update.LastName)
                    && string.IsNullOrWhiteSpace(update.Email) && string.IsNullOrWhiteSpace(update.PhoneNumber))
                {
                    return Answers.Text("EmailAndPhoneNumberMissing");
                }

                if (!string.IsNullOrWhiteSpace(update.PhoneNumber) && !System.Text.RegularExpressions.Regex.IsMatch(update.PhoneNumber, @"^\+1\d{10}$"))
                {
                    return Answers.Error(ErrorCodes.UNABLE_TO_UPDATE_USER);
                }

                var email = update.Email?.Trim();
                if (!string.IsNullOrEmpty(email) && !email.Equals(user.Email, StringComparison.OrdinalIgnoreCase))
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(email, RegexConstants.Email))
                    {
                        return Answers.Error(ErrorCodes.NO_USER_EMAIL_PROVIDED);
                    }

                    if (store.FindUser(email) is not null)
                    {
                        return Answers.Error(nameof(ErrorCodes.EmailAlreadyExistsError));
                    }
                }

                user.FirstName = string.IsNullOrWhiteSpace(update.FirstName) ? user.FirstName : update.FirstName.Trim();
                user.LastName = string.IsNullOrWhiteSpace(update.LastName) ? user.LastName : update.LastName.Trim();
                user.PhoneNumber = string.IsNullOrWhiteSpace(update.PhoneNumber) ? user.PhoneNumber : update.PhoneNumber;
                if (string.IsNullOrEmpty(email) || email.Equals(user.Email, StringComparison.OrdinalIgnoreCase))
                {
                    return Answers.Text("OK");
                }

                user.PendingEmail = email;
                SendVerificationCode(store, user);
                return Answers.Error(nameof(ErrorCodes.ProfileVerificationError));
            }
        });

        api.MapGet("/user/resend-verification-code", (HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                if (user.PendingEmail is null)
                {
                    return Answers.Error(nameof(ErrorCodes.EmailNotVerified));
                }

                SendVerificationCode(store, user);
                return Answers.Text("OK");
            }
        });

        api.MapPut("/user/verify", (EmailChangeVerificationRequest request, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                if (user.PendingEmail is null || !user.PendingEmail.Equals(request.Email?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return Answers.Error(nameof(ErrorCodes.EmailNotVerified));
                }

                if (++user.PendingEmailAttempts > MaxVerificationAttempts)
                {
                    return Answers.Error(ErrorCodes.TooManyRequests, StatusCodes.Status429TooManyRequests);
                }

                if (user.PendingEmailExpires < DateTime.UtcNow)
                {
                    return Answers.Error(nameof(ErrorCodes.EmailVerificationCodeMismatchError));
                }

                if (user.PendingEmailCode != request.VerificationCode?.Trim())
                {
                    return Answers.Error(nameof(ErrorCodes.EmailVerificationCodeMismatch));
                }

                if (store.FindUser(user.PendingEmail) is not null)
                {
                    return Answers.Error(nameof(ErrorCodes.EmailAlreadyExistsError));
                }

                foreach (var message in store.Messages.Where(m => string.Equals(m.ToAddresses, user.Email, StringComparison.OrdinalIgnoreCase)))
                {
                    message.ToAddresses = user.PendingEmail;
                }

                store.Data.Shares.Where(s => s.Email.Equals(user.Email, StringComparison.OrdinalIgnoreCase)).ToList().ForEach(s => s.Email = user.PendingEmail);
                user.Email = user.PendingEmail;
                user.PendingEmail = null;
                user.PendingEmailCode = null;
                return Answers.Text("OK");
            }
        });

        // Settings sends both passwords base64-encoded.
        api.MapPost("/user", (ResetPassword request, HttpContext context, Store store) =>
        {
            var previous = FromBase64(request.PreviousPassword);
            var next = FromBase64(request.NewPassword);
            if (string.IsNullOrEmpty(previous))
            {
                return Answers.Error(ErrorCodes.NO_PREVIOUS_PASSWORD);
            }

            if (string.IsNullOrEmpty(next))
            {
                return Answers.Error(ErrorCodes.NO_NEW_PASSWORD);
            }

            lock (store.Sync)
            {
                var user = context.Caller().User!;
                if (user.Password != previous)
                {
                    return Answers.Error(ErrorCodes.INVALID_PASSWORD);
                }

                if (next.Length < 8 || next == previous)
                {
                    return Answers.Error(ErrorCodes.UNABLE_TO_CHANGE_PASSWORD);
                }

                user.Password = next;
                return Answers.Text("OK");
            }
        });

        api.MapDelete("/user", (HttpContext context, Store store, Tokens tokens) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                store.Data.Users.Remove(user);
                store.Data.Links.RemoveAll(l => l.UserGuid == user.UserGuid);
                store.Data.Shares.RemoveAll(s => s.FromUser == user.UserGuid || s.Email.Equals(user.Email, StringComparison.OrdinalIgnoreCase));
                tokens.EndSessions(user.UserGuid);
                return Answers.Text("OK");
            }
        });

        // Unknown e-mail: 404 USER_NOT_FOUND; already confirmed: 400; more than three sends in 15 minutes: 429.
        api.MapPost("/user/resend-confirmation/{username}", (string username, Store store) =>
        {
            lock (store.Sync)
            {
                var user = store.FindUser(username);
                if (user is null)
                {
                    return Answers.Error(ErrorCodes.USER_NOT_FOUND, StatusCodes.Status404NotFound);
                }

                if (user.Confirmed)
                {
                    return Answers.Error(ErrorCodes.UnableToSendConfirmation);
                }

                user.ConfirmationSends.RemoveAll(t => t < DateTime.UtcNow - ConfirmationWindow);
                if (user.ConfirmationSends.Count >= MaxConfirmationSends)
                {
                    return Answers.Error(ErrorCodes.CONFIRMATION_EMAIL_LIMIT_EXCEEDED, StatusCodes.Status429TooManyRequests);
                }

                user.ConfirmationSends.Add(DateTime.UtcNow);
                user.ConfirmationCode = Store.NewCode();
                store.Send(user.Email, "Confirm your GalroRix e-mail address",
                    $"/connect/confirm?email={Uri.EscapeDataString(user.Email)}&code={user.ConfirmationCode}");
                return Answers.Text("OK");
            }
        }).AllowAnonymous();

        api.MapGet("/user/generate-totp-token", (HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                if (!user.MfaOptions.Contains("SOFTWARE_TOKEN_MFA"))
                {
                    return Answers.Error(ErrorCodes.UNABLE_TO_GENERATE_TOTP_SECRET);
                }

                user.PendingTotpSecret = Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(20));
                return Answers.Text(user.PendingTotpSecret);
            }
        });

        // The code comes as the raw body (Refit sends a string body as text); true when it matches the new secret.
        api.MapPost("/user/verify-totp-token", async (HttpContext context, Store store) =>
        {
            var code = Unquote(await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync());
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var secret = user.PendingTotpSecret ?? user.TotpSecret;
                if (secret is null)
                {
                    return Answers.Error(ErrorCodes.TOTP_NOT_ENABLED);
                }

                var valid = code.Length == 6 && new Totp(Base32Encoding.ToBytes(secret)).VerifyTotp(code, out _, new VerificationWindow(1, 1));
                if (valid && user.PendingTotpSecret is not null)
                {
                    user.TotpSecret = user.PendingTotpSecret;
                    user.PendingTotpSecret = null;
                }

                return Results.Json(valid);
            }
        });

        api.MapPut("/user/update-mfa-preference", async (HttpContext context, Store store) =>
        {
            var type = Unquote(await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync());
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var known = MfaTypes.FirstOrDefault(t => t.Equals(type, StringComparison.OrdinalIgnoreCase));
                if (known is null || (known != "none" && !user.MfaOptions.Contains(known)))
                {
                    return Answers.Error(ErrorCodes.INVALID_MFA_TYPE);
                }

                if (known == "SOFTWARE_TOKEN_MFA" && user.TotpSecret is null)
                {
                    return Answers.Error(ErrorCodes.TOTP_NOT_ENABLED);
                }

                user.SelectedMfa = known;
                return Answers.Text(known);
            }
        });
    }

    static void SendVerificationCode(Store store, UserRecord user)
    {
        user.PendingEmailCode = Store.NewCode();
        user.PendingEmailExpires = DateTime.UtcNow.AddMinutes(15);
        user.PendingEmailAttempts = 0;
        store.Send(user.PendingEmail!, "Your GalroRix verification code", $"Your verification code is {user.PendingEmailCode}.");
    }

    static string FromBase64(string? value)
    {
        try
        {
            return string.IsNullOrEmpty(value) ? "" : Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
        catch (FormatException)
        {
            return "";
        }
    }

    static string Unquote(string body)
    {
        body = body.Trim();
        return body.StartsWith('"') ? JsonSerializer.Deserialize<string>(body) ?? "" : body;
    }
}
