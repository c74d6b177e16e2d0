/*
 * Declares an attribute with no members, usable as a marker.
 */
using System;

namespace Garvotor.Seagulls.Generic
{
    public class CanBeNull : Attribute
    {
    }
}
