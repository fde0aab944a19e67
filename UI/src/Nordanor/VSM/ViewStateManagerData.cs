/*
 * Serializable data model for view-state managers. A VSMList holds managers, each manager holds
 * named states, and each state holds a list of property entries. VSMData is a ScriptableObject
 * asset that stores a list name together with a string payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Nordanor.VSM
{
    [Serializable]
    public class VSMData : ScriptableObject
    {
        [SerializeField]
        public string ListName;
        [SerializeField]
        public string Data;
    }

    [Serializable]
    public class VSMList
    {
        [SerializeField]
        public List<VSMManager> ViewStateManagers;
    }

    [Serializable]
    public class VSMManager
    {
        /// <summary>
        /// Id has no initializer, so every constructed manager gets a fresh GUID string. When Unity
        /// deserializes, it runs the constructor and then overwrites Id with the stored value,
        /// which keeps saved ids stable.
        /// </summary>
        public VSMManager()
        {
            if (string.IsNullOrEmpty(Id))
                Id = Guid.NewGuid().ToString();
        }

        [SerializeField] public string Id;
        [SerializeField] public string ManagerName = string.Empty;
        [SerializeField] public string CurrentStateName = string.Empty;
        [SerializeField] public string DefaultStateName = string.Empty;
        [SerializeField] public int LayerIndex = -1;
        /// <summary>
        /// Initialized so that a new manager starts with an empty, non-null state list.
        /// </summary>
        [SerializeField] public List<VSMState> States = new List<VSMState>();
    }

    [Serializable]
    public class VSMState
    {
        /// <summary>
        /// Same id scheme as VSMManager: a new GUID per construction, which the serialized value
        /// replaces on load.
        /// </summary>
        public VSMState()
        {
            if (string.IsNullOrEmpty(Id))
                Id = Guid.NewGuid().ToString();
        }

        [SerializeField] public string Id;
        /// <summary>
        /// Public fields without SerializeField are still serialized by Unity because they are
        /// public.
        /// </summary>
        public string StateName;
        public float Time;
        public List<VSMStateProperty> Properties = new List<VSMStateProperty>();
    }

    [Serializable]
    public class VSMStateProperty
    {
        [SerializeField] public string N;
        [SerializeField] public string P;
        [SerializeField] public string C;
        [SerializeField] public string PC;
        [SerializeField] public string PCN;
        [SerializeField] public Vector4 O;
        [SerializeField] public char M;
    }
}
