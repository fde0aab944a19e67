/*
 * Drives one galaxy-map label widget for a planet or NPC resource object by pushing named states
 * into a ViewStateController. Set fully configures the widget and enables it: group, labels,
 * bookmark, type, size, shield and a fade-in. The UpdateValues overloads refresh an already
 * enabled widget without touching size or visibility. The object group derived from the type
 * decides which labels are required and which size states apply. Each state setter caches the last
 * state it applied and skips repeated requests, and a failed label check disables the widget and
 * raises OnFullyInvisible.
 */
using System;
using Core.ErrorHandling;
using DG.Tweening;
using QUATELOR.Widgets.Tables;
using Nordanor.VSM;
using UnityEngine;
using static VSM_Prefab_MapObject;

namespace UI.NScreens.NGlobalMapScreen.Entities
{
	public class UIGalaxyObject : MonoBehaviour
	{
		/// <summary>
		/// Raised by OnFullyinvisible, which Disable calls before clearing enabled, so listeners
		/// still see the widget enabled.
		/// </summary>
		public event Action OnFullyInvisible;

		[SerializeField]
		private UILabel _pirateLvl;

		[SerializeField]
		private UILabel _planetLvl;

		[SerializeField]
		private UILabel _planetName;

		[SerializeField]
		private UISprite _agressorMark;

		[SerializeField]
		private UISprite _bookmarkSprite;

		[SerializeField]
		protected NTable _table;

		/// <summary>
		/// Taken from the same GameObject in Awake; every state switch below goes through it.
		/// </summary>
		private ViewStateController _vsm;

		/// <summary>
		/// Last shield state pushed to _vsm; it starts at the enum's default, so a first request
		/// equal to that default is skipped unless force is set (the same holds for _stargate and
		/// _visibility).
		/// </summary>
		private VSM_Prefab_MapObject_Shield _shield;

		private VSM_Prefab_MapObject_Stargate _stargate;

		private VSM_Prefab_MapObject_Visible _visibility;

		/// <summary>
		/// Derived from the last type given; None until a type is set or when the type is unknown,
		/// which makes SetSize skip and SetLabels accept any input.
		/// </summary>
		private UIGalaxyObject.ObjectGroup _group;

		/// <summary>
		/// Zero easing speed, so shield and stargate switches apply without a tween.
		/// </summary>
		private const float ShieldEasingSpeed = 0f;

		private const float StargateEasingSpeed = 0f;

		private const float VisibilityEasingSpeed = 0.3f;

		private const Ease TypeEasingType = Ease.OutExpo;

		private const Ease SizeEasingType = Ease.OutExpo;

		private const Ease ShieldEasingType = Ease.OutExpo;

		private const Ease StargateEasingType = Ease.OutExpo;

		private const Ease VisibilityEasingType = Ease.Linear;

		/// <summary>
		/// Null until the first size switch, so the first SetSize always switches; after that, an
		/// equal size is skipped.
		/// </summary>
		private VSM_Prefab_MapObject_Size? _size;

		protected void Awake()
		{
			this._vsm = base.GetComponent<ViewStateController>();
			if (this._vsm == null)
			{
				GameError.Silent(GameErrorType.ErrLogMapLabels, "UIGalaxyObjects", string.Format("{0} missing ViewStateController", base.gameObject.name));
			}
		}

		private void Start()
		{
		}

		/// <summary>
		/// The group is computed before the label check so labels are validated against the new
		/// type, and the widget is enabled first because a failed check calls Disable. Example:
		/// Set(Planet_Ally, Medium, "X", "12") gives group Planet, writes both labels, switches
		/// size to Planet_Medium, turns the shield Off instantly, fades visibility On linearly at
		/// 0.3 and then repositions the table.
		/// </summary>
		public void Set(VSM_Prefab_MapObject_Type type, UIGalaxyObject.MapObjectSize mapObjectSize, string objectName, string objectLvl, bool shieldState = false, bool stargateState = false, bool isInBookmarks = false)
		{
			this._group = this.GetObjectGroup(type);
			if (!this.enabled)
			{
				this.Enable();
			}
			if (!this.SetLabels(objectName, objectLvl))
			{
				this.Disable();
				return;
			}
			if (isInBookmarks)
			{
				this._bookmarkSprite.gameObject.SetActive(true);
			}
			else
			{
				this._bookmarkSprite.gameObject.SetActive(false);
			}
			this.SetType(type);
			this.SetSize(mapObjectSize);
			this.SetShieldState(shieldState, ShieldEasingSpeed, false);
			this.SetVisibilityState(true, VisibilityEasingSpeed, false);
			this._table.Reposition();
		}

		/// <summary>
		/// Does nothing while disabled, so a widget disabled by a failed label check stays off
		/// until Set is called again; type, size and visibility are left unchanged.
		/// </summary>
		public void UpdateValues(string objectName, string objectLvl, bool shieldState = false, bool stargateState = false)
		{
			if (!this.enabled)
			{
				return;
			}
			if (!this.SetLabels(objectName, objectLvl))
			{
				this.Disable();
				return;
			}
			this.SetShieldState(shieldState, ShieldEasingSpeed, false);
		}

		/// <summary>
		/// SetLabels runs before SetType here, so the labels are checked against the group of the
		/// previous type, and SetType then updates the group; size is not switched again.
		/// </summary>
		public void UpdateValues(VSM_Prefab_MapObject_Type type, string objectName, string objectLvl, bool shieldState = false, bool stargateState = false, bool isInBookmarks = false)
		{
			if (!this.enabled)
			{
				return;
			}
			if (!this.SetLabels(objectName, objectLvl))
			{
				this.Disable();
				return;
			}
			if (isInBookmarks)
			{
				this._bookmarkSprite.gameObject.SetActive(true);
			}
			else
			{
				this._bookmarkSprite.gameObject.SetActive(false);
			}
			this.SetType(type);
			this.SetShieldState(shieldState, ShieldEasingSpeed, false);
			this._table.Reposition();
		}

		public void Enable()
		{
			this.enabled = true;
		}

		/// <summary>
		/// Raises OnFullyInvisible first, then clears enabled so both UpdateValues overloads return
		/// early.
		/// </summary>
		public void Disable()
		{
			this.OnFullyinvisible();
			this.enabled = false;
		}

		/// <summary>
		/// Zero easing, so the type change applies at once.
		/// </summary>
		private void SetType(VSM_Prefab_MapObject_Type type)
		{
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Type], ViewStateEnumsPool.ObjectEnumPool[type], 0f, TypeEasingType, true);
			this._group = this.GetObjectGroup(type);
		}

		/// <summary>
		/// The size state depends on both group and requested size, e.g. Pirate with Full gives
		/// Pirate_Full; with group None nothing is switched and only a debug log is written.
		/// </summary>
		public void SetSize(UIGalaxyObject.MapObjectSize mapObjectSize)
		{
			if (this._group == UIGalaxyObject.ObjectGroup.None)
			{
				if (uLogger.CanSendLog(uLogLevel.Debug))
				{
					uLogger.Log("Skipping size switch due to unitialized group", uLogLevel.Debug);
				}
				return;
			}
			VSM_Prefab_MapObject_Size objectSize = this.GetObjectSize(mapObjectSize, this._group);
			if (this._size != null && this._size.Value == objectSize)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Size], ViewStateEnumsPool.SizeEnumPool[objectSize], 0f, SizeEasingType, true);
			this._size = objectSize;
		}

		/// <summary>
		/// Planet needs both name and level, Pirate only the level; any other group returns true
		/// without writing labels. On failure nothing is written and the error is logged silently.
		/// </summary>
		public bool SetLabels(string objectName, string objectLvl)
		{
			switch (this._group)
			{
			case UIGalaxyObject.ObjectGroup.Planet:
				if (string.IsNullOrEmpty(objectName) || string.IsNullOrEmpty(objectLvl))
				{
					GameError.Silent(GameErrorType.ErrLogMapLabels, "UIGalaxyObjects", "objectName or objectLvl is empty");
					return false;
				}
				this._planetName.text = objectName;
				this._planetLvl.text = objectLvl;
				this._planetName.ProcessText(false, true);
				// After the name text is reprocessed, the aggressor mark and bookmark sprites
				// recalculate their anchors.
				this._agressorMark.UpdateAnchors();
				this._bookmarkSprite.UpdateAnchors();
				break;
			case UIGalaxyObject.ObjectGroup.Pirate:
				if (string.IsNullOrEmpty(objectLvl))
				{
					GameError.Silent(GameErrorType.ErrLogMapLabels, "UIGalaxyObjects", "objectLvl is empty");
					return false;
				}
				this._pirateLvl.text = objectLvl;
				break;
			}
			return true;
		}

		/// <summary>
		/// force re-sends the state even when it matches the cached one.
		/// </summary>
		public void SetShieldState(bool enable, float shieldEasingSpeed = ShieldEasingSpeed, bool force = false)
		{
			VSM_Prefab_MapObject_Shield shield = (!enable) ? VSM_Prefab_MapObject_Shield.Off : VSM_Prefab_MapObject_Shield.On;
			if (shield == this._shield && !force)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Shield], ViewStateEnumsPool.ShieldEnumPool[shield], shieldEasingSpeed, ShieldEasingType, true);
			this._shield = shield;
		}

		public void SetStargateState(bool enable, float stargateEasingSpeed = StargateEasingSpeed, bool force = false)
		{
			VSM_Prefab_MapObject_Stargate stargate = (!enable) ? VSM_Prefab_MapObject_Stargate.Off : VSM_Prefab_MapObject_Stargate.On;
			if (stargate == this._stargate && !force)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Stargate], ViewStateEnumsPool.StargateEnumPool[stargate], stargateEasingSpeed, StargateEasingType, true);
			this._stargate = stargate;
		}

		/// <summary>
		/// Visibility fades linearly; Set uses this to show the widget with a 0.3 easing speed.
		/// </summary>
		public void SetVisibilityState(bool enable, float visibilityEasingSpeed = VisibilityEasingSpeed, bool force = false)
		{
			VSM_Prefab_MapObject_Visible visibility = (!enable) ? VSM_Prefab_MapObject_Visible.Off : VSM_Prefab_MapObject_Visible.On;
			if (visibility == this._visibility && !force)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Visible], ViewStateEnumsPool.VisibleEnumPool[visibility], visibilityEasingSpeed, VisibilityEasingType, true);
			this._visibility = visibility;
		}

		public void OnFullyinvisible()
		{
			if (this.OnFullyInvisible != null)
			{
				this.OnFullyInvisible();
			}
		}

		/// <summary>
		/// World position of the parent of the planet level label, the level container.
		/// </summary>
		public Vector3 GetLvlContainerPosition()
		{
			return this._planetLvl.transform.parent.position;
		}

		/// <summary>
		/// Six planet relation types map to Planet and three NPC resource types to Pirate; any
		/// other type is logged silently and yields None.
		/// </summary>
		private UIGalaxyObject.ObjectGroup GetObjectGroup(VSM_Prefab_MapObject_Type type)
		{
			switch (type)
			{
			case VSM_Prefab_MapObject_Type.Planet_Mine:
			case VSM_Prefab_MapObject_Type.Planet_Ally:
			case VSM_Prefab_MapObject_Type.Enemy:
			case VSM_Prefab_MapObject_Type.Neutral:
			case VSM_Prefab_MapObject_Type.Planet_Mine_Agressor:
			case VSM_Prefab_MapObject_Type.Planet_Agressor:
				return UIGalaxyObject.ObjectGroup.Planet;
			case VSM_Prefab_MapObject_Type.NPCRss_Metal:
			case VSM_Prefab_MapObject_Type.NPCRSS_Polymer:
			case VSM_Prefab_MapObject_Type.NPCRSS_Antimatter:
				return UIGalaxyObject.ObjectGroup.Pirate;
			default:
				GameError.Silent(GameErrorType.ErrLogMapLabels, "UIGalaxyObjects", string.Format("{0} is unknown on {1}", type, base.gameObject.name));
				return UIGalaxyObject.ObjectGroup.None;
			}
		}

		/// <summary>
		/// Throws for a None group, which SetSize prevents by returning early; a size other than
		/// Short, Medium or Full also throws.
		/// </summary>
		private VSM_Prefab_MapObject_Size GetObjectSize(UIGalaxyObject.MapObjectSize type, UIGalaxyObject.ObjectGroup group)
		{
			switch (group)
			{
			case UIGalaxyObject.ObjectGroup.Planet:
				switch (type)
				{
				case UIGalaxyObject.MapObjectSize.Short:
					return VSM_Prefab_MapObject_Size.Planet_Short;
				case UIGalaxyObject.MapObjectSize.Medium:
					return VSM_Prefab_MapObject_Size.Planet_Medium;
				case UIGalaxyObject.MapObjectSize.Full:
					return VSM_Prefab_MapObject_Size.Planet_Full;
				}
				throw new Exception(string.Format("{0} is not implemented", type));
			case UIGalaxyObject.ObjectGroup.Pirate:
				switch (type)
				{
				case UIGalaxyObject.MapObjectSize.Short:
					return VSM_Prefab_MapObject_Size.Pirate_Short;
				case UIGalaxyObject.MapObjectSize.Medium:
					return VSM_Prefab_MapObject_Size.Pirate_Medium;
				case UIGalaxyObject.MapObjectSize.Full:
					return VSM_Prefab_MapObject_Size.Pirate_Full;
				}
				throw new Exception(string.Format("{0} is not implemented", type));
			default:
				throw new Exception(string.Format("{0} is not implemented", group));
			}
		}

		public enum MapObjectState
		{
			Full,
			Collapsed
		}

		public enum MapObjectSize
		{
			Short,
			Medium,
			Full
		}

		private enum ObjectGroup
		{
			None,
			Planet,
			Pirate
		}
	}
}
