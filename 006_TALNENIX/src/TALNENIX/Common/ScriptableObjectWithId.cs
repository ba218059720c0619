using System;
using System.Collections.Generic;
using UnityEngine;
using Dradaria;
using MyBox;
using Object = UnityEngine.Object;

namespace TALNENIX.Common
{
    /// <summary>
    /// Identifiable Scriptable Objects provide the ability to define a unique
    /// identifier for any project specific Scriptable Object that removes the
    /// need to rely on object references being setup correctly in the Editor.
    /// 
    /// The move to ID based setup reduces issues with refactoring / migration of
    /// GUIDs in-Editor, improves runtime performance due to ease of sharing a
    /// key using a String vs setting up a direct reference and improves readability
    /// of Editor and DataModel files as you only need the matching ID and not an
    /// entire object reference.
    /// 
    /// To minimize setup and simplify implementation any object being managed needs
    /// only to inherit from the ScriptableObjectWithId base class and the base
    /// will ensure that it is handled.
    /// </summary>
    public class ScriptableObjectWithId : ScriptableObject, ISerializationCallbackReceiver
    {
        /// <summary>
        /// These static tables span every loaded instance; ObjectToString and StringToObject must
        /// stay in step, each id mapping to exactly one object.
        /// </summary>
        protected static readonly Dictionary<ScriptableObjectWithId, string> ObjectToString = new Dictionary<ScriptableObjectWithId, string>();
        protected static readonly Dictionary<string, ScriptableObjectWithId> StringToObject = new Dictionary<string, ScriptableObjectWithId>();
        [SerializeField] private string guid = null;
        [SerializeField] private long createdAtTicks = 0;
        /// <summary>
        /// Identifier that is unique to this exact Scriptable Object and will be
        ///  unchanged throughout the lifetime of that object (even between runs
        ///  of the game).
        /// </summary>
        public string GUID => guid;
        
        [NonSerialized] private bool _internalIdWasUpdated;

        #region Events

        /// <summary>
        /// OnEnable, OnAfterDeserialize and OnBeforeSerialize all register, so ProcessRegistration
        /// must tolerate repeated calls for the same object.
        /// </summary>
        protected void OnEnable()
        {
            ScriptableObjectWithId.ProcessRegistration( this );

            // Need to consume "_internalIdWasUpdated" value to prevent repeated handling of old changes
            if (_internalIdWasUpdated)
            {
                _internalIdWasUpdated = false;
            }
        }

        protected void OnDestroy()
        {
            D.Warn("Unexpected object destroyed. " + this.guid);
            ScriptableObjectWithId.UnregisterObject(this);
            // The guid is cleared after unregistering because UnregisterObject looks the entry up
            // by guid.
            this.guid = null;
        }

        #endregion

        #region Static Utility
        
        /// <summary>
        /// Called when the object is enabled or re-serialized. 
        /// Registers the object into the lookup dictionaries. 
        /// The presence of id's here are strong evidence of a duplicate object, and resolves it.
        /// </summary>
        /// <param name="obj"></param>
        private static void ProcessRegistration( ScriptableObjectWithId obj )
        {
            // If this is a deserialized object, check that the id it retains is
            //   valid by this look-up, if not it will need to change
            string assignedID;
            // An object already tracked keeps its assigned id; a different serialized id is
            // overwritten.
            if ( ObjectToString.TryGetValue( obj, out assignedID ) )
            {
                string serializedID = obj.guid;
                if (serializedID != assignedID)
                {
                    D.Warn("Inconsistency: " + obj.name + " " + serializedID + " / " + assignedID);
                    obj.guid = assignedID;
                }

                // Found in OTS table, check if the reference is correct
                if (StringToObject.ContainsKey(assignedID))
                {
                    return;
                }
                
                // Found in OTS, reference is null, replace old reference
                D.Warn("Inconsistent database tracking.");
                // Add throws if the id maps to another object, but ContainsKey above has already
                // excluded that.
                StringToObject.Add(assignedID, obj );
                return;
            }
            
            // Not found in OTS, try and restore from clone
            if (string.IsNullOrEmpty(obj.guid))
            {
                GenerateInternalId( obj );
                RegisterObject( obj );
                return;
            }
            
            ScriptableObjectWithId duplicateObject;
            if (!StringToObject.TryGetValue(obj.guid, out duplicateObject))
            {
                RegisterObject(obj);
                return;
            }

            // Found in OTS, could be inconsistency or expected duplicate
            if (duplicateObject == obj)
            {
                // OTS and self match, add consistency
                D.Warn("Inconsistent database tracking.");
                // Add throws if the object is already a key; it cannot be here, because the
                // earlier lookup missed.
                ObjectToString.Add( obj, obj.guid );
                return;
            }

            // Either references if it got unloaded and now it is probably a clone
            if (duplicateObject == null)
            {
                D.Warn("Unexpected registration problem.");
                RegisterObject(obj, true);
                return;
            }
            
            // Outside reference to object, something IS probably duplicate
            D.Log("Duplicate Detected: " + obj.guid );

            // Duplicate detected, unfortunately we cannot tell which is the duplicate
            //  so we have to presume its the one we were deserializing
            GenerateInternalId( obj );
            RegisterObject( obj );
        }

        private static void RegisterObject( ScriptableObjectWithId aID, bool replace = false )
        {
            if (replace)
            {
                StringToObject[ aID.guid ] = aID;
            }
            else
            {
                // Without replace, Add throws if the id is already taken; callers check
                // StringToObject first.
                StringToObject.Add(aID.guid, aID);
            }
            
            ObjectToString.Add( aID, aID.guid );
        }

        private static void UnregisterObject( ScriptableObjectWithId aID )
        {
            StringToObject.Remove( aID.guid );
            ObjectToString.Remove( aID );
        }

        private static void GenerateInternalId(ScriptableObjectWithId obj)
        {
            obj.guid = Guid.NewGuid().ToString();
            obj.createdAtTicks = System.DateTime.Now.Ticks;
            obj._internalIdWasUpdated = true;
        }

        #endregion

        #region ISerializationCallbackReceiver implementation

        public void OnAfterDeserialize()
        {
            ProcessRegistration( this );
        }

        public void OnBeforeSerialize()
        {
            ProcessRegistration( this );
        }

        #endregion
    }
}
