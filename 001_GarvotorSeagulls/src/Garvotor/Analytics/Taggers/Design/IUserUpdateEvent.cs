/*
 * A tagger that is handed a user's id and properties.
 */
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers.Design
{
    public interface IUserUpdateEvent
    {
        void UpdateUserInfo(UserInfo userInfo);
    }
}
