/*
 * Supplies an optional corporation flag, exposes a Changed event, and is told when it is attached
 * or detached.
 */
using System;

using SA.Shared.Logic.Storable.Corporations;

namespace Game.LocalMode.Behaviour.Buildings
{
    public interface IFlagSource
    {
        event Action                Changed;
        CorporationFlag?            Flag { get; }

        void                        Attached    ();
        void                        Dettached   ();
    }
}
