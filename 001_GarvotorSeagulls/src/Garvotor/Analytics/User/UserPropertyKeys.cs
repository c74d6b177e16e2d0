/*
 * Gives the property names username and email as fixed lowercase strings.
 */
namespace Garvotor.Analytics.User
{
    public class UserPropertyKeys : IUserPropertyKeys
    {
        public string USERNAME => "username";
        public string EMAIL => "email";
    }
}
