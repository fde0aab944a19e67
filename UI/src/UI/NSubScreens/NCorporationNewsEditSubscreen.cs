/*
 * Sub-screen where a corporation news item is typed and sent. Each activation clears the input,
 * shows the remaining-character counter, and attaches the change and send handlers, which
 * ScreenHideFinished clears again. Sending empty text does nothing; otherwise the news goes to
 * corporation management and the screen navigates back when the callback arrives.
 */
using Client.Base;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Client.Corporations;
using UnityEngine;
using SA.Shared.Logic.Commands.Results;

namespace UI.NSubScreens
{
	public class NCorporationNewsEditSubscreen : QUATELORSubScreen
	{
		[SerializeField]
		protected UIWidget BlurTexture;
		[SerializeField]
		protected UIInput InputNews;
		[SerializeField]
		protected UILabel SymbolsLeft;
		[SerializeField]
		protected NLocalizedButton ButtonSend;

		public override ScreenType ScreenType
		{
			get { return ScreenType.CorporationNewsEdit; }
		}

		protected override void ActivateContents(AbstractScreenParameters parameters)
		{
			base.ActivateContents(parameters);

			InputNews.value = string.Empty;
			UpdateAmountLeftSymbols();

			InputNews.onChange.Add(new EventDelegate(UpdateAmountLeftSymbols));
			ButtonSend.onClick.Add(new EventDelegate(delegate
			{
				var newsText = InputNews.value;
				if (string.IsNullOrEmpty(newsText))
					return;
				var client = GameClient.Instance;

				var corporationSys = client.CorporationSystem;
				corporationSys.Management.AddNews(newsText, delegate(VoidResult result)
				{
					QUATELOR.QUATELORSystem.Instance.Back();
				});
			}));
		}

		protected override void ScreenShowStarted()
		{
			base.ScreenShowStarted();
			this.SetBlurAnchors();
		}

		protected override void ScreenHideFinished()
		{
			// Clear drops every handler on these events, not only the ones added in
			// ActivateContents.
			InputNews.onChange.Clear();
			ButtonSend.onClick.Clear();
			base.ScreenHideFinished();
		}

		void UpdateAmountLeftSymbols()
		{
			// With a limit of 200 and 150 characters typed, the counter reads 50/200.
			SymbolsLeft.text = string.Format("{0}/{1}", InputNews.characterLimit - InputNews.value.Length, InputNews.characterLimit);
		}

		protected override void SetBlurAnchors()
		{
			if (this.BlurTexture == null)
				return;

			// The top edge follows the header back button with a 10-unit offset, while the left,
			// right and bottom edges follow this screen's own edges.
			this.BlurTexture.topAnchor.Set(QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackBtn.transform, 0f, 10f);
			this.BlurTexture.leftAnchor.Set(this.transform, 0f, 0f);
			this.BlurTexture.rightAnchor.Set(this.transform, 1f, 0f);
			this.BlurTexture.bottomAnchor.Set(this.transform, 0f, 0f);

			this.BlurTexture.ResetAndUpdateAnchors();
		}
	}
}
