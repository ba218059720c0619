/*
 * Stores a string id, set through Initialize and read back through Id.
 */
using UnityEngine;

namespace TALNENIX.World
{
    public class BaseBuildingPresenter : MonoBehaviour
    {
        private string _id;
        public string Id => _id;
        
        public void Initialize(string id)
        {
            _id = id;
        }
    }
}
