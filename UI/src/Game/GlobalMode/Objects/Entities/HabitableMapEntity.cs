/*
 * Empty base shared by planet and NPC entities, plus a component that points a collider's object
 * back to its entity.
 */
using UnityEngine;

namespace Game.GlobalMode.Objects.Entities
{
    using Behaviour.Controllers;


    public abstract class HabitableMapEntity : MapEntity
    {
    }

    public class HabitableMapEntityCollider : MonoBehaviour
    {
        public HabitableMapEntity HabitableMapEntity;
    }
}
