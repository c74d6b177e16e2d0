/*
 * A user's id and properties; both references are set once and cannot be replaced.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Analytics.User
{
    public class UserInfo
    {
        public UserInfo(string id, Properties properties)
        {
            Id = id;
            Properties = properties;
        }

        public string Id { get; }
        public Properties Properties { get; }
    }
}
