/*
 * Checks whether a user's properties hold a key, without reading its value.
 */
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Extension
{
    public static class UserInfoExtension
    {
        public static bool ContainsProperty(this UserInfo userInfo, string key)
        {
            return userInfo.Properties.Data.ContainsKey(key);
        }
    }
}
