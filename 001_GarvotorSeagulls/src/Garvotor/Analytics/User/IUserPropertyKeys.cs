namespace Garvotor.Analytics.User
{
    /// <summary>
    /// The user property names the taggers look up.
    /// </summary>
    public interface IUserPropertyKeys
    {
        string USERNAME { get; }
        string EMAIL { get; }
    }
}
