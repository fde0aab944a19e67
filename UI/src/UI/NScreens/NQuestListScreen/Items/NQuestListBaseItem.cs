/*
 * Base for quest list rows. Setup requires a non-null quest, stores it, fills the title label and
 * icon, and re-arms entry. OnEnable binds the row button to open the quest screen and the function
 * button to an overridable handler, and OnDisable unbinds both. Subclasses share Model and
 * CanEnterItem and override Setup, the function handler and Update.
 */
using QUATELOR;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using UI.NScreens;
using QUATELOR.Screens;

using SA.Shared.Logic.Modules.UserLogic.Quests;

using Client.Helpers;

using UnityEngine;

using Core;
using UI.NScreens.NQuestScreen;

namespace UI.NScreens.NQuestListScreen.Items
{
	public abstract class NQuestListBaseItem : MonoBehaviour
	{
		[SerializeField]
		protected UILabel Label;

		[SerializeField]
		protected CommonIconWidget Icon;

		[SerializeField]
		protected NLocalizedButton FunctionBtn;

		[SerializeField]
		protected UIButton ItemBtn;
		
		protected UserQuest Model;

		/// <summary>
		/// Subclasses clear this to block both row entry and repeated actions. Setup sets it back
		/// to true because rows are reused.
		/// </summary>
		protected bool CanEnterItem = true;

		private NQuestListSwitchItem.ItemType _visualType;

		public UIButton Button
		{
			get { return FunctionBtn; }
		}

		public virtual void Setup(UserQuest userQuest, NQuestListSwitchItem.ItemType visualType)
		{
			if (userQuest == null) {
				throw new MissingReferenceException("Developer Error! UserQuest is null and yet is sent to QuestList!");
			}

			CanEnterItem = true;
			_visualType = visualType;
			Model = userQuest;
			Label.text = QuestHelper.GetQuestTitle(userQuest);
			Icon.SetupImageFromQuest(userQuest);
		}

		void OnItemBtnPressed()
		{
			if (CanEnterItem) {
				QUATELORSystem.Instance.ShowScreen(ScreenType.Quest, new QuestScreenParameters(Model, _visualType));
			}
		}

		protected virtual void OnFunctionBtnPressed()
		{
		}

		protected virtual void OnEnable()
		{
			// Clearing before adding keeps repeated enable cycles from stacking duplicate
			// handlers.
			ItemBtn.onClick.Clear();
			ItemBtn.onClick.Add(new EventDelegate(OnItemBtnPressed));

			FunctionBtn.onClick.Clear();
			FunctionBtn.onClick.Add(new EventDelegate(OnFunctionBtnPressed));
		}

		protected virtual void OnDisable()
		{
			FunctionBtn.onClick.Clear();
			ItemBtn.onClick.Clear();
		}

		protected virtual void Update()
		{
		}
	}
}
