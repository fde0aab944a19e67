/*
 * A UI tag that marks an object as tutorial input, copies the same TagID onto the extra targets
 * listed by a TutorialTagReceiver on the same object, and removes those copies again when it is
 * destroyed. By default it destroys itself when its object is disabled.
 */
using QUATELOR.Common.NTags;
using UI.NScreens;
using UnityEngine;

namespace Client.Wrappers.Tutorial
{
    public class TutorialUITag : UITag
    {
        TutorialTagReceiver _receiver = null;

        public TutorialUITag()
        {

        }

        GameObject _gameObject { get { return base.gameObject; } }

        /// <summary>
        /// When true, disabling the object removes the tag, so a hidden and reshown object is no
        /// longer tagged.
        /// </summary>
        public bool RemoveOnDisabled = true;

        public override void Execute()
        {
        }

        /// <summary>
        /// Runs after TagID is set by the AddComponent caller, so each extra target gets the same
        /// tag value.
        /// </summary>
        void Start()
        {
            _receiver = GetComponent<TutorialTagReceiver>();

            if (_receiver != null && _receiver.AdditionalTargets != null)
            {
                foreach (var additionalTarget in _receiver.AdditionalTargets)
                {
                    var tutorialTag = additionalTarget.AddComponent<TutorialUITag>();
                    tutorialTag.TagID = this.TagID;
                }
            }

        }

        void OnDisable()
        {
            if (RemoveOnDisabled)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Removes the first TutorialUITag on each extra target, the ones Start added.
        /// </summary>
        void OnDestroy()
        {
            if (_receiver != null && _receiver.AdditionalTargets != null)
            {
                foreach (var additionalTarget in _receiver.AdditionalTargets)
                {
                    var tutorialTag = additionalTarget.GetComponent<TutorialUITag>();
                    Destroy(tutorialTag);
                }
            }
        }

        void Dispose()
        {
            Destroy(this);
        }
    }
}
