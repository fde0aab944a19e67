/*
 * Tutorial overlay that steps through a list of localized texts and marks the object the player
 * should act on. Show caches the parameters, picks a State from the arrow target in SetupArrow and
 * only then runs SetupText, which reads that state to decide whether the continue button is shown.
 * The continue button and OnSkip advance through the texts. Running past the last text, or having
 * none, calls OnTextFinished, which releases the pixel-light requirement taken in Show and
 * notifies TutorialHelper. Button handlers and the simulation-allowed subscription are added in
 * OnEnable and removed in OnDisable.
 */
using Client.Wrappers.Tutorial;
using Game;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using SA.Shared.Client;
using UnityEngine;

namespace UI.NStandalones
{
    public class TutorialStandaloneWidget : BaseStandaloneWidget
    {
        /// <summary>
        /// Name is assigned in the static constructor, before any instance exists.
        /// </summary>
        static TutorialStandaloneWidget()
        {
            Name = "TutorialStandaloneWidget";
        }

        /// <summary>
        /// OnlyText has no target. Button highlights a UIButton and shows the arrow with the last
        /// text. Highlight marks a non-button target. Clickable is chosen whenever the UI-blocking
        /// mode is off.
        /// </summary>
        private enum State
        {
            OnlyText,
            Highlight,
            Button,
            Clickable,
        }

        [SerializeField] private QUATELORLabelLocale _textLabel;
        [SerializeField] private GameObject _textPopup;
        [SerializeField] private UIButton _continueBtn;
        [SerializeField] private UIButton _completeBtn;
        [SerializeField] private UIWidget _arrow;

        private TutorialStandaloneWidgetParams _cachedParams;
        private int _textIndex;
        private State _state;

        public override void Show(StandaloneWidgetParams widgetParams)
        {
            // A parameter object of any other type makes this cast throw.
            var param = (TutorialStandaloneWidgetParams)widgetParams;
            _cachedParams = param;

            // Any anchor left from a previous showing is detached before the arrow is reset.
            if (_arrow.isAnchored)
                _arrow.SetAnchor((Transform)null);
            _arrow.ResetAndUpdateAnchors();

            SetupArrow(param.ArrowObject);
            SetupText(param.TextIDs);

            // This widget is registered as the owner of a two-light requirement; OnTextFinished
            // and OnDisable release it.
            GameClient.Instance.ClientQualityWrapper.RegisterRequirementPixelLightCount(this, 2);

            base.Show(widgetParams);
        }


        public void OnSkip()
        {
            Next();
        }

        private void OnSimulationAllowedHandler(bool can)
        {
            // The complete button accepts clicks only while the tutorial system allows simulation.
            _completeBtn.GetComponent<BoxCollider>().enabled = can;
        }

        private void SetupArrow(GameObject arrowObject)
        {
            // Any previous highlight is stopped and the arrow hidden before the new target is
            // evaluated.
            QUATELORSystem.Instance.ParticleSystem.StopTutorialHighlight();

            _arrow.gameObject.SetActive(false);

            if (arrowObject == null)
            {
                _state = State.OnlyText;
                return;
            }

            var button = arrowObject.GetComponent<UIButton>();
            if (!TutorialHelper.BlockAnythingBesidesUIMode)
            {
                _state = State.Clickable;
            }
            else 
            {
                if (button != null)
                {
                    // A button target returns early, so it skips the widget and transform
                    // highlighting below.
                    _state = State.Button;
                    QUATELORSystem.Instance.ParticleSystem.SetupTutorialHighlight(button);
                    return;
                }
                else
                {
                    _state = State.Highlight;
                }
            }

            var widget = arrowObject.GetComponent<UIWidget>();
            if (widget != null)
            {
                if (_state == State.Highlight || _state == State.Clickable)
                    QUATELORSystem.Instance.ParticleSystem.SetupTutorialHighlight(widget);
                else
                    QUATELORSystem.Instance.ParticleSystem.StopTutorialHighlight();
            }
            else
            {
                if (_state == State.Highlight || _state == State.Clickable)
                {
                    // In the Base game mode, a target without a UIWidget gets the building
                    // highlight, using the first MeshFilter found in its children; other modes
                    // highlight its transform.
                    if (Game.GameSceneManager.CurrentGameModeType == Game.Common.Modes.GameModeType.Base)
                        QUATELORSystem.Instance.ParticleSystem.SetupBuildingTutorialHighlight(arrowObject.transform, arrowObject.GetComponentInChildren<MeshFilter>());
                    else 
                        QUATELORSystem.Instance.ParticleSystem.SetupTutorialHighlight(arrowObject.transform);
                }
            }
        }

        private void SetupText(string[] textIDs)
        {
            // Continue is offered only in the OnlyText and Highlight states.
            _continueBtn.gameObject.SetActive(_state != State.Button && _state != State.Clickable);

            _textPopup.SetActive((textIDs != null) && (textIDs.Length > 0));
            if((textIDs == null) || (textIDs.Length == 0))
            {
                OnTextFinished();
                return;
            }

            _textIndex = 0;
            PlayText();
        }

        private void Next()
        {
            _textIndex++;
            PlayText();
        }

        private void Complete()
        {
            GameClient.Instance.TutorialSystem.SimulateStep();
        }

        private void PlayText()
        {
            // Running past the last text resets the index for the next showing and finishes; with
            // three texts, for example, the third Next call ends the sequence.
            if((_cachedParams.TextIDs == null) || (_textIndex >= _cachedParams.TextIDs.Length))
            {
                _textIndex = 0;
                OnTextFinished();
                return;
            }

            var textID = _cachedParams.TextIDs[_textIndex];
            _textLabel.Set(textID);

            // In Button state the arrow appears with the last text only; with three texts, that is
            // at index 2.
            if (_state == State.Button && _textIndex == _cachedParams.TextIDs.Length - 1)
            {
                _arrow.gameObject.SetActive(true);
            }
        }

        private void OnTextFinished()
        {
            GameClient.Instance.ClientQualityWrapper.ReleaseRequirementPixelLightCount(this);
            TutorialHelper.OnTutorialTextFinished();
        }

        protected void OnEnable()
        {
            // OnDisable clears every handler on both buttons, so re-enabling does not stack
            // duplicate Next or Complete handlers.
            _continueBtn.onClick.Add(new EventDelegate(Next));
            _completeBtn.onClick.Add(new EventDelegate(Complete));

            GameClient.Instance.TutorialSystem.OnSimulationAllowed.Subscribe(OnSimulationAllowedHandler);
        }

        protected void OnDisable()
        {
            GameClient.Instance.ClientQualityWrapper.ReleaseRequirementPixelLightCount(this);

            if (_arrow.isAnchored)
                _arrow.SetAnchor((Transform)null);

            _arrow.ResetAndUpdateAnchors();

            _continueBtn.onClick.Clear();
            _completeBtn.onClick.Clear();

            GameClient.Instance.TutorialSystem.OnSimulationAllowed.Del(OnSimulationAllowedHandler);
        }
    }

    public class TutorialStandaloneWidgetParams : StandaloneWidgetParams
    {
        public GameObject ArrowObject;
        public string[] TextIDs;
        public bool ForceNextBtnToBeHidden;

        /// <summary>
        /// The base constructor always receives true; the show argument only sets Show.
        /// </summary>
        public TutorialStandaloneWidgetParams(bool show = true) : base(true)
        {
            Show = show;
        }
    }
}
