/*
 * Asset table pairing each popup type with its prefab and an overlay flag; it holds data only,
 * with no lookup logic here.
 */
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.Model
{
    public class PopupDatabase : ScriptableObject
    {
        public PopupDataEntity[] popup;
    }

    [System.Serializable]
    public class PopupDataEntity
    {
        // 팝업 종류
        public PopupType type;
        // 팝업 프리팹
        public GameObject popupPrefab;     
        // 오버레이 활성화 유무
        public bool overlay;
    }
}
