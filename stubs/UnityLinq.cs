// Stand-in for Unity.Linq: the one query the project calls.
using UnityEngine;

namespace Unity.Linq {

    public static class GameObjectExtensions {
        // the first child of that name, or null
        public static GameObject Child(this GameObject origin, string name) {
            return Engine.objects.Find(o => o.transform.parent == origin.transform && o.name == name);
        }
    }
}
