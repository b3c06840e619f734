// Refit also declares an AuthorizeAttribute; [Authorize] on the pages and components means ASP.NET Core's.
global using AuthorizeAttribute = Microsoft.AspNetCore.Authorization.AuthorizeAttribute;
// The AccessToken extensions (GetCurrentGroup, GetGroupsFromToken...) are read by pages and services that name no Extensions namespace.
global using GalroRix.Shared.Extensions;
