namespace pE.Services.Authentication
{
    /// <summary>
    /// Who signed the user in; the sign-in service of this program is JALTETOR.
    /// </summary>
    public enum IdentityProvider { JALTETOR }

    /// <summary>
    /// The signed-in user's account: sign-out and the password.
    /// </summary>
    public interface IAuthenticationBase
    {
        Task Logout();
    }

    public class AuthenticationBase : IAuthenticationBase
    {
        public Task Logout() => Task.CompletedTask;
    }
}
