// Stand-in for the native analytics bridge WFrame.ModuleManager: records and prints the module entered.
using System.Collections.Generic;
using UnityEngine;

namespace WFrame
{
    public class ModuleManager
    {
        static ModuleManager instance;
        public static ModuleManager Instance => instance ?? (instance = new ModuleManager());
        static ModuleManager() { Engine.OnReset += () => instance = null; }
        public readonly List<string> Entered = new List<string>();

        public void EnterModule(string module, bool log = true)
        {
            Entered.Add(module);
            Engine.Print("module " + module);
        }
    }
}
