/*
 * Lets designers list named events by animation name and frame, then turns them into Unity
 * animation events at Awake. Awake picks an AnimationEvents component from the hierarchy, groups
 * its entries by clip and adds one AnimationEvent per entry. Each of those events calls
 * EventSignaled with the entry's list index. EventSignaled then invokes whatever delegates
 * AddEventProcessor attached to that name. GetEventTime converts an entry's frame to seconds with
 * the same formula.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Common.Visual
{
    [AddComponentMenu("BO-Units/AnimEvents")]
    public class AnimationEvents : MonoBehaviour
    {
        /// <summary>
        /// Static, so the record is shared by all instances: a clip used by several objects gets
        /// its events added just once.
        /// </summary>
        private static HashSet<AnimationClip> _prefabsWithEvents = new HashSet<AnimationClip>();
        [System.Serializable]
        public class EventInfo
        {
            public string name = "New Event";
            public int frameNumber = 0;
            public string animation = string.Empty;
            /// <summary>
            /// Filled only at runtime through AddEventProcessor.
            /// </summary>
            internal EventProc processor = null;
        }

        public delegate void EventProc(EventInfo ei);
        public List<EventInfo> events = new List<EventInfo>();

        /// <summary>
        /// Attaches to the first entry with a matching name only; when no name matches, the
        /// processor is dropped without notice.
        /// </summary>
        public void AddEventProcessor(string name, EventProc proc)
        {
            foreach (EventInfo ei in events)
            {
                if (ei.name == name)
                {
                    ei.processor += proc;
                    break;
                }
            }
        }

        /// <summary>
        /// Receives the intParameter set in Awake, which is the entry's position in the events
        /// list.
        /// </summary>
        void EventSignaled(int index)
        {
            if (events[index].processor != null)
            {
                events[index].processor(events[index]); 
            }
        }

        public float GetEventTime(string name)
        {
            foreach (EventInfo ei in events)
            {
                if (ei.name == name)
                {
                    Animation anim = GetComponent<Animation>();
                    if (anim == null)
                    {
                        return -1.0f;
                    }
                    // Example: frame 15 in a 30 fps clip gives 0.5 seconds. The -1 results mean no
                    // entry has that name or there is no Animation component.
                    return ei.frameNumber / anim[ei.animation].clip.frameRate;
                }
            }
            return -1.0f;
        }

        private class Events4Animation
        {
            public string animName;
            public List<AnimationEvent> events = new List<AnimationEvent>();
        }
        
        void Awake()
        {
            AnimationEvents ae = null;
            if (GetComponent<Animation>() == null)
            {
                return;
            }
            // GetComponentsInChildren includes this object's own component, so the first hit may
            // be this one or a child's.
            AnimationEvents[] aes = GetComponentsInChildren<AnimationEvents>();
            int childrenWithEventsAmount = aes.Length;
            if (childrenWithEventsAmount > 0)
            {
                ae = aes[0];
                if (childrenWithEventsAmount > 1)
                {
                    string itemsList = string.Empty;
                    foreach (AnimationEvents childrenEvents in aes)
                    {
                        if (childrenEvents.gameObject != null)
                        {
                            itemsList = itemsList + string.Empty + childrenEvents.gameObject.name + "\n";
                        }
                        else
                        {
                            itemsList += "lost game object reference (probably root of the model)\n";
                        }
                    }
                    Debug.LogWarning("More then one (" + childrenWithEventsAmount + ") animation events node in model " + name + ". Nodes listing: \n" + itemsList);
                }
            }
            else
            {
                ae = GetComponent<AnimationEvents>();
            }
            if (ae == null)
            {
                return;
            }
            if (ae.events.Count == 0)
            {
                return;
            }
            int index = 0;
            List<Events4Animation> events4Animations = new List<Events4Animation>();
            foreach (EventInfo ei in ae.events)
            {
                Events4Animation events4Animation = null;
                foreach (Events4Animation each4Animation in events4Animations)
                {
                    if (each4Animation.animName == ei.animation)
                    {
                        events4Animation = each4Animation;
                        break;
                    }
                }
                if (events4Animation == null)
                {
                    events4Animation = new Events4Animation();
                    events4Animation.animName = ei.animation;
                    events4Animations.Add(events4Animation);
                }

                Animation animation = GetComponent<Animation>();
                // Entries naming an animation that the component lacks get no event.
                if (animation[ei.animation] != null)
                {
                    AnimationClip ac = animation[ei.animation].clip;
                    if (ac != null)
                    {
                        AnimationEvent ae1 = new AnimationEvent();
                        ae1.intParameter = index;
                        ae1.functionName = "EventSignaled";
                        // Same frame-to-seconds conversion as GetEventTime.
                        ae1.time = ei.frameNumber / ac.frameRate;
                        events4Animation.events.Add(ae1);
                    }
                }
                // Index advances for every entry, so it always matches the list position.
                index++;
            }
            foreach (Events4Animation animationEvent in events4Animations)
            {
                AnimationEvent[] aea = animationEvent.events.ToArray();
                AnimationState state = GetComponent<Animation>()[animationEvent.animName];
                AnimationClip ac = state != null ? state.clip : null;
                if (ac != null)
                {
                    // Adding events again to a clip already handled would duplicate them, so such
                    // clips are skipped.
                    if (_prefabsWithEvents.Contains(ac))
                        continue;
                    
                    foreach (AnimationEvent ae1 in aea)
                    {
                        ac.AddEvent(ae1);
                    }
                    _prefabsWithEvents.Add(ac);
                }
            }
        }
    }
}
