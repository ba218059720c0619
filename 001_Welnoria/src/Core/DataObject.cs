using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Welnoria.Attributes;

namespace Welnoria
{
    /// <summary>
    /// Base of every Welnoria data asset. A DataLibrary holds the initial assets and gives each a
    /// runtime clone, so play-time changes never touch an asset.
    /// </summary>
    public class DataObject : ScriptableObject
    {
        public string guid;
        /// <summary>On an initial asset its own guid; on a runtime clone the guid of the asset it was made from.</summary>
        public string initialGuid;
        public string title;
        public string description;
        public Sprite icon;
        public DataLibrary relatedLibraryObject;

        public bool isRuntimeInstance { get; internal set; }
        /// <summary>Set on the initial asset by its library: the clone made last, or null.</summary>
        public DataObject runtimeClone { get; internal set; }

        DataObject initialDataObject;

        public DataObject GetRuntimeDataObject()
        {
            return isRuntimeInstance ? this : runtimeClone;
        }

        public DataObject GetInitialDataObject()
        {
            if (!isRuntimeInstance)
                return this;

            if (initialDataObject == null && relatedLibraryObject != null)
                initialDataObject = relatedLibraryObject.GetInitialDataObjectByGuid(initialGuid);

            return initialDataObject;
        }

        /// <summary>Links this runtime object to its initial asset; runtime state is left as it is.</summary>
        public void SetInitData(DataObject _initData)
        {
            initialDataObject = _initData;
            initialGuid = _initData.initialGuid;
        }

        /// <summary>Makes this asset's runtime clone in its library.</summary>
        public virtual void CloneToRuntimeLibrary(GameObject _ownerGameObject = null)
        {
            if (relatedLibraryObject != null && !isRuntimeInstance)
                relatedLibraryObject.CloneDataObjectToRuntime(this, _ownerGameObject);
        }

        /// <summary>The save record of this object: by default the fields marked [WelnoriaSerialize].</summary>
        public virtual SerializableDataObject GetSerializedData()
        {
            var data = new SerializedFieldsData();
            foreach (var field in WelnoriaSerializedFields())
                data.fields[field.Name] = field.GetValue(this);
            return data;
        }

        public virtual void SetSerializedData(object _data)
        {
            if (!(_data is SerializedFieldsData data))
                return;

            foreach (var field in WelnoriaSerializedFields())
            {
                if (data.fields.TryGetValue(field.Name, out object value))
                    field.SetValue(this, value);
            }
        }

        IEnumerable<FieldInfo> WelnoriaSerializedFields()
        {
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(WelnoriaSerializeAttribute), true))
                    yield return field;
            }
        }

        /// <summary>Called by the library when a session ends.</summary>
        public virtual void OnEnd() { }

        public virtual bool IsValid() { return true; }

        public virtual void Reset() { }

        /// <summary>Editor hook: the object was selected in the library window.</summary>
        public virtual void Selected() { }

        public virtual void ConvertFromCSV(Modules.Import.WelnoriaCSVConverter.Entry _data) { }

        /// <summary>Looks an initial asset up by guid in every loaded library.</summary>
        public static DataObject FindInitDataObjectByGuid(string _guid)
        {
            foreach (var library in Resources.FindObjectsOfTypeAll<DataLibrary>())
            {
                var found = library.GetInitialDataObjectByGuid(_guid);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>Base of the save records that DataObjects give and take.</summary>
    [Serializable]
    public class SerializableDataObject
    {
    }

    /// <summary>The default save record: the [WelnoriaSerialize] fields by name.</summary>
    public class SerializedFieldsData : SerializableDataObject
    {
        public Dictionary<string, object> fields = new Dictionary<string, object>();
    }
}
