// Stand-in for UnityEngine's script attributes: SerializeField (serialized private field) and ContextMenu (editor menu action).
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
