using System;
using System.Collections.Generic;

namespace DralaDex
{
    /// <summary>
    /// Methods registered by name (e.g. "IHC_Mappa") and run by Intercept(name); a name with no
    /// registered method is not dispatched.
    /// </summary>
    public class StringMethodProvider
    {
        private readonly Dictionary<string, Action<object>> methods = new Dictionary<string, Action<object>>();

        public void Register(string name, Action<object> method)
        {
            methods[name] = method;
        }

        public void Intercept(string name)
        {
            Action<object> method;
            if (methods.TryGetValue(name, out method))
                method(name);
        }
    }
}
