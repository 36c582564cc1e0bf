/*
 * Positional record pairing a title and body with a user id.
 */
using System.Net.Http;
using System.Text.Json;
using Microsoft.VisualBasic;
using p11.HTTP;
using pE.Utility;
namespace pE.Services.Apis;
public record UserWebApi(string Title, string Body, int UserId);
