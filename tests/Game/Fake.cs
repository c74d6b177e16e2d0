using System;
using System.Collections.Generic;
using System.Reflection;

namespace Garvotor.Tests.Game
{
    /// <summary>
    /// A fake of a project interface: members answer from a table by name (a getter is "get_Name"),
    /// the rest return defaults; every call's name is logged.
    /// </summary>
    public class Fake<T> : DispatchProxy
    {
        public readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();
        public readonly List<string> Calls = new List<string>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add(method.Name);
            if (Answers.TryGetValue(method.Name, out var answer))
                return answer(args);
            var type = method.ReturnType;
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    public static class Fake
    {
        public static T Of<T>(params (string member, Func<object[], object> answer)[] answers)
        {
            var proxy = DispatchProxy.Create<T, Fake<T>>();
            foreach (var (member, answer) in answers)
                ((Fake<T>)(object)proxy).Answers[member] = answer;
            return proxy;
        }

        public static List<string> Calls<T>(T proxy) => ((Fake<T>)(object)proxy).Calls;
    }
}
