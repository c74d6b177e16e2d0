/*
 * Builds one of two implementations depending on Application.isEditor; only the chosen factory is
 * called.
 */
using System;
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public static class ChooseImplementation
    {
        public static I ForEditor<I>(Func<I> editorImplementation, Func<I> runtimeImplementation)
        {
            return Application.isEditor ? editorImplementation() : runtimeImplementation();
        }
    }
}
