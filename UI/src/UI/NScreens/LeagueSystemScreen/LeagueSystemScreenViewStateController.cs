/*
 * Controls how the league system screen looks: which of the player and corporation lists is
 * visible, and a background made from a prefab and drawn into a UI texture. CreateBackground
 * creates the prefab and links its render texture. SetScrollValue passes the list scroll to the
 * background and does nothing before CreateBackground. Enabling or disabling this component turns
 * the background on or off with it, and Dispose destroys it.
 */
using System.Collections.Generic;
using DG.Tweening;
using QUATELOR.Common;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeagueScreen.Widgets;
using UnityEngine;

namespace UI.NScreens.LeagueSystemScreen {
	public class LeagueSystemScreenViewStateController : MonoBehaviour {

		[SerializeField] LeagueSystemList _userLeaguesList;
		[SerializeField] LeagueSystemList _corporationLeaguesList;

		[SerializeField] GameObject _backgroundPrefab;
		[SerializeField] UITexture _backgroundTexture;

		[SerializeField] float _scrollViewCenterOffset;

		[SerializeField] float _listsEaseTime;
		[SerializeField] Ease _easeType;
		[SerializeField] List<UIWidget> _tweenTargets;

		Tweener _alphaTweener;

		GameObject _backgroundObject;

		LeagueSystemBackgroundRenderObject _renderObject;

		float _currentContentsAlpha;

		public void SwitchLists(LeagueType leagueType) {
			// Both lists' active states follow the type. Scroll springs on both are stopped before
			// the matching list's Show, so movement left over from the previous list does not
			// continue.
			_userLeaguesList.gameObject.SetActive(leagueType == LeagueType.Players);
			_corporationLeaguesList.gameObject.SetActive(leagueType == LeagueType.Corporations);

			_userLeaguesList.StopSpring();
			_corporationLeaguesList.StopSpring();

			if (leagueType == LeagueType.Players) {
				_userLeaguesList.Show();
			}
			else {
				_corporationLeaguesList.Show();
			}
		}

		public void SetScrollValue(float offset) {
			if (_renderObject == null) return;
			_renderObject.SetScrollValue(offset);
		}

		public void CreateBackground() {
			_backgroundObject = Instantiate(_backgroundPrefab);
			_renderObject = _backgroundObject.GetComponent<LeagueSystemBackgroundRenderObject>();

			var r2t = _backgroundObject.GetComponent<UIRenderTexture>();
			r2t.uiTexture = _backgroundTexture;
		}

		/// <summary>
		/// The reference is kept, but once Unity destroys the object its null checks compare true.
		/// SetScrollValue and OnEnable then do nothing.
		/// </summary>
		public void Dispose() {
			if (_backgroundObject != null) {
				Destroy(_backgroundObject);
			}
		}

		void StartUpdateTween() {
			if (!gameObject.activeInHierarchy) return;

			if (_alphaTweener != null) {
				_alphaTweener.Kill(true);
			}

			_currentContentsAlpha = 0;
			_tweenTargets.ForEach(w => w.alpha = 0f);
			_alphaTweener = DOTween.To(() => _currentContentsAlpha, TweenAlphaHandler, 1, _listsEaseTime)
					.SetEase(_easeType)
					.SetAutoKill()
				;
		}

		void TweenAlphaHandler(float alpha) {
			_currentContentsAlpha = alpha;
			_tweenTargets.ForEach(w => w.alpha = alpha);
		}

		void OnEnable() {
			if (_backgroundObject != null) {
				_backgroundObject.SetActive(true);
			}
		}

		void OnDisable() {
			if (_backgroundObject != null) {
				_backgroundObject.SetActive(false);
			}
		}

		void Destroy() {
			Dispose();
		}
	}
}
