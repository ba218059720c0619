/*
 * Assigns a new reference to a caller's field only when it differs, and reports whether it
 * changed.
 */
using System;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    internal static class SetPropertyUtility
    {
        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            // Equality uses Equals, so a distinct but equal object counts as unchanged and leaves
            // the field as it was.
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return false;
            currentValue = newValue;
            return true;
        }
    }
}
