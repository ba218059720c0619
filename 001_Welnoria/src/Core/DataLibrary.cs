using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Welnoria
{
    /// <summary>
    /// Holds a game's DataObjects by type: the initial assets and, once initialized, their runtime
    /// clones. The library initializes itself on the first frame after it is loaded.
    /// </summary>
    public class DataLibrary : ScriptableObject
    {
        [Serializable]
        public class DataObjectList
        {
            public string typeName;
            /// <summary>Whether initial objects of this type get runtime clones when the library initializes or reloads.</summary>
            public bool runtimeSerialization = true;
            public List<DataObject> dataObjects = new List<DataObject>();
        }

        /// <summary>One list per type, holding the initial objects and the runtime objects of that type.</summary>
        [Serializable]
        public class DataContainer
        {
            public List<DataObjectList> ObjectList = new List<DataObjectList>();

            public DataObjectList GetList(Type _type, bool _create)
            {
                var list = ObjectList.Find(x => x.typeName == _type.FullName);
                if (list == null && _create)
                {
                    list = new DataObjectList() { typeName = _type.FullName };
                    ObjectList.Add(list);
                }
                return list;
            }

            internal void AddDataObject(DataObject _dataObject)
            {
                GetList(_dataObject.GetType(), true).dataObjects.Add(_dataObject);
            }

            public void RemoveDataObject(Type _type, DataObject _dataObject)
            {
                GetList(_type, false)?.dataObjects.Remove(_dataObject);
            }
        }

        public DataContainer data = new DataContainer();

        public bool IsInitialized { get; private set; }
        public event Action OnDataInitialized;
        /// <summary>Raised by whoever restores saved runtime data into the library.</summary>
        public Action OnLoaded;

        async void OnEnable()
        {
            // Initialization waits for the player loop, so scene objects loaded with the library
            // can subscribe to OnDataInitialized in Start first.
            await Task.Yield();
            if (this != null)
                Initialize();
        }

        void OnDisable()
        {
            foreach (var dataObject in AllObjects().ToList())
                dataObject.OnEnd();
        }

        /// <summary>Registers an initial object, as adding an asset to the library in the editor does.</summary>
        public void AddInitialDataObject(DataObject _dataObject)
        {
            if (string.IsNullOrEmpty(_dataObject.guid))
                _dataObject.guid = Guid.NewGuid().ToString();
            _dataObject.initialGuid = _dataObject.guid;
            _dataObject.relatedLibraryObject = this;
            data.AddDataObject(_dataObject);
        }

        /// <summary>Gives every initial object of a runtime-serialized type its runtime clone, then raises OnDataInitialized once.</summary>
        void Initialize()
        {
            if (IsInitialized)
                return;

            ReloadInitialDataRuntime();
            IsInitialized = true;
            OnDataInitialized?.Invoke();
        }

        public bool IsRuntimeSerialization(string _typeName)
        {
            var list = data.ObjectList.Find(x => x.typeName == _typeName || x.typeName.EndsWith("." + _typeName) || x.typeName.EndsWith("+" + _typeName));
            return list == null || list.runtimeSerialization;
        }

        /// <summary>
        /// Makes a runtime copy of the source that carries its serialized fields, with a new guid,
        /// and registers it; the source's runtimeClone then points to it.
        /// </summary>
        public DataObject CloneDataObjectToRuntime(DataObject _source, GameObject _ownerGameObject = null)
        {
            DataObject clone = Instantiate(_source);
            clone.guid = Guid.NewGuid().ToString();
            clone.SetInitData(_source);
            clone.initialGuid = _source.guid;
            clone.isRuntimeInstance = true;
            clone.runtimeClone = null;
            clone.relatedLibraryObject = this;
            _source.runtimeClone = clone;
            data.AddDataObject(clone);
            return clone;
        }

        public void RemoveDataObjectFromRuntime(DataObject _dataObject)
        {
            if (_dataObject == null || !_dataObject.isRuntimeInstance)
                return;

            data.RemoveDataObject(_dataObject.GetType(), _dataObject);
            DataObject initial = _dataObject.GetInitialDataObject();
            if (initial != null && initial.runtimeClone == _dataObject)
                initial.runtimeClone = null;
        }

        public void RemoveAllRuntimeDataObjectsByType(Type _type, bool _includeSubtypes = false)
        {
            foreach (var dataObject in GetAllRuntimeDataObjectsByType(_type, _includeSubtypes, false))
                RemoveDataObjectFromRuntime(dataObject);
        }

        public void ClearRuntimeDataObjects()
        {
            foreach (var dataObject in AllObjects().Where(x => x.isRuntimeInstance).ToList())
                RemoveDataObjectFromRuntime(dataObject);
        }

        /// <summary>Clones every initial object of a runtime-serialized type that has no runtime object yet.</summary>
        public void ReloadInitialDataRuntime()
        {
            foreach (var list in data.ObjectList.Where(x => x.runtimeSerialization).ToList())
            {
                foreach (var dataObject in list.dataObjects.Where(x => x != null && !x.isRuntimeInstance).ToList())
                {
                    if (GetRuntimeDataObjectByInitialGuid(dataObject.guid) == null)
                        dataObject.CloneToRuntimeLibrary();
                }
            }
        }

        public DataObject GetInitialDataObjectByGuid(string _guid, Type _type = null)
        {
            return Find(false, _type, x => x.guid == _guid);
        }

        public DataObject GetInitialDataObjectByTitle(string _title, Type _type)
        {
            return Find(false, _type, x => x.title == _title);
        }

        public DataObject GetInitialFirstDataObjectByType(Type _type)
        {
            return Find(false, _type, x => true);
        }

        public DataObject GetRuntimeDataObjectByGuid(string _guid)
        {
            return Find(true, null, x => x.guid == _guid);
        }

        public DataObject GetRuntimeDataObjectByInitialGuid(string _initialGuid)
        {
            return Find(true, null, x => x.initialGuid == _initialGuid);
        }

        public DataObject GetRuntimeDataObjectByTitle(string _title, Type _type)
        {
            return Find(true, _type, x => x.title == _title);
        }

        /// <summary>
        /// The runtime objects of this type (or also of its subtypes), ordered by the guid of the asset each comes
        /// from, then by their own guid (the library's key), unless sortByKey is false; so the order holds across
        /// sessions.
        /// </summary>
        public List<DataObject> GetAllRuntimeDataObjectsByType(Type _type, bool _includeSubtypes = false, bool sortByKey = true)
        {
            return Sorted(ObjectsOfType(_type, _includeSubtypes).Where(x => x.isRuntimeInstance), sortByKey);
        }

        public List<DataObject> GetAllInitialDataObjectsByType(Type _type, bool _includeSubtypes = false, bool sortByKey = true)
        {
            return Sorted(ObjectsOfType(_type, _includeSubtypes).Where(x => !x.isRuntimeInstance), sortByKey);
        }

        static List<DataObject> Sorted(IEnumerable<DataObject> _objects, bool _sortByKey)
        {
            return _sortByKey ? _objects.OrderBy(x => x.initialGuid, StringComparer.Ordinal).ThenBy(x => x.guid, StringComparer.Ordinal).ToList() : _objects.ToList();
        }

        /// <summary>The objects of exactly this type are its own list; its subtypes are in the other lists.</summary>
        IEnumerable<DataObject> ObjectsOfType(Type _type, bool _includeSubtypes)
        {
            if (_includeSubtypes)
                return AllObjects().Where(_type.IsInstanceOfType);
            return data.GetList(_type, false)?.dataObjects.Where(x => x != null) ?? Enumerable.Empty<DataObject>();
        }

        DataObject Find(bool _runtime, Type _type, Func<DataObject, bool> _match)
        {
            return AllObjects().FirstOrDefault(x => x.isRuntimeInstance == _runtime && (_type == null || _type.IsInstanceOfType(x)) && _match(x));
        }

        IEnumerable<DataObject> AllObjects()
        {
            return data.ObjectList.SelectMany(x => x.dataObjects).Where(x => x != null);
        }
    }
}
