/*
 * A tagger that receives a named event with its properties.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Analytics.Taggers.Design
{
    public interface ITagEvent
    {
        void TagEvent(string eventKey, Properties properties);
    }
}
