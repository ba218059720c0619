using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Looks objects up by their hierarchy path from a scene root, "Root/Child/Target", inactive
    /// ones included, so tutorial steps can name their targets in data.
    /// </summary>
    public static class TransformUtils
    {
        public static Transform GetTransformByPath(this string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            path = path.TrimStart('/');
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (var root in Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                if (root.parent != null || root.name != rootName)
                {
                    continue;
                }

                var found = slash < 0 ? root : root.Find(path.Substring(slash + 1));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T GetComponentByPath<T>(this string path) where T : Component
        {
            var target = path.GetTransformByPath();
            return target != null ? target.GetComponent<T>() : null;
        }
    }
}
