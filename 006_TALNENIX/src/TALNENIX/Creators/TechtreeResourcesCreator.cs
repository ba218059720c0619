using Welnoria;
using TALNENIX.Model;
using UnityEngine;
using TALNENIX.Common;
using Welnoria.Attributes;
using Welnoria.Techtree;

namespace TALNENIX.Creators
{
    /// <summary>
    /// Adds an amount to the runtime copy of a resource, creating that copy if it is missing.
    /// </summary>
    public static class TechtreeResourcesCreator
    {
        /// <summary>
        /// Create a techtree resources by cloning a target resource and setting its amount.
        /// </summary>
        /// <param name="amount">The amount to set for the resource</param>
        /// <param name="targetResource">The resource to clone</param>
        /// <param name="targetLibrary">The library to add the cloned resource to</param>
        /// <returns>A new TechtreeResources instance with the specified amount</returns>
        public static TechtreeResources Create(int amount, TechtreeResources targetResource, DataLibrary targetLibrary)
        {
            // The lookup by initial guid makes repeated calls add to one runtime entry instead of
            // cloning a duplicate.
            var newData = targetLibrary.GetRuntimeDataObjectByInitialGuid(targetResource.initialGuid) as TechtreeResources;
            if (newData == null)
            {
                newData = targetLibrary.CloneDataObjectToRuntime(targetResource) as TechtreeResources;
                newData.initialGuid = targetResource.initialGuid;
                newData.title = targetResource.title;
            }

            // The amount is added, not assigned; a negative amount subtracts and nothing clamps
            // the result.
            newData.value += amount;
            return newData;
        }
    }
}
