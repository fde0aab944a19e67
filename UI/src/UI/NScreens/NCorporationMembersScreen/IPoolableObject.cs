/*
 * Lets a pooled object return itself through a settable GameObject callback.
 */
using System;
using UnityEngine;

namespace UI.NScreens.NCorporationMembersScreen
{
    public interface IPoolableObject
    {
        Action<GameObject> ReturnObjectAction { get; set; }
        void ReturnObject();
    }
}
