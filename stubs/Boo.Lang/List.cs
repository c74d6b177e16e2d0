// Stand-in for Boo.Lang (Boo.Lang.List<T>): the list LerpAlpha builds (Add, ToArray).
namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T>
    {
    }
}
