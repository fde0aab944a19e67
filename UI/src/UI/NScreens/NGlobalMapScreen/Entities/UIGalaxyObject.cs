using System;
using Core.ErrorHandling;
using DG.Tweening;
using QUATELOR.Widgets.Tables;
using Nordanor.VSM;
using UnityEngine;
using static VSM_Prefab_MapObject;

namespace UI.NScreens.NGlobalMapScreen.Entities
{
	// Token: 0x02000764 RID: 1892
	public class UIGalaxyObject : MonoBehaviour
	{
		// Token: 0x04002506 RID: 9478
		public event Action OnFullyInvisible;

		// Token: 0x04002507 RID: 9479
		[SerializeField]
		private UILabel _pirateLvl;

		// Token: 0x04002508 RID: 9480
		[SerializeField]
		private UILabel _planetLvl;

		// Token: 0x04002509 RID: 9481
		[SerializeField]
		private UILabel _planetName;

		// Token: 0x0400250A RID: 9482
		[SerializeField]
		private UISprite _agressorMark;

		// Token: 0x0400250B RID: 9483
		[SerializeField]
		private UISprite _bookmarkSprite;

		// Token: 0x0400250C RID: 9484
		[SerializeField]
		protected NTable _table;

		// Token: 0x0400250D RID: 9485
		private ViewStateController _vsm;

		// Token: 0x0400250E RID: 9486
		private VSM_Prefab_MapObject_Shield _shield;

		// Token: 0x0400250F RID: 9487
		private VSM_Prefab_MapObject_Stargate _stargate;

		// Token: 0x04002510 RID: 9488
		private VSM_Prefab_MapObject_Visible _visibile;

		// Token: 0x04002511 RID: 9489
		private UIGalaxyObject.ObjectGroup _group;

		// Token: 0x04002512 RID: 9490
		private const float ShieldEasingSpeed = 0f;

		// Token: 0x04002513 RID: 9491
		private const float StargateEasingSpeed = 0f;

		// Token: 0x04002514 RID: 9492
		private const float VisibilityEasingSpeed = 0.3f;

		// Token: 0x04002515 RID: 9493
		private const Ease TypeEasingType = Ease.OutExpo;

		// Token: 0x04002516 RID: 9494
		private const Ease SizeEasingType = Ease.OutExpo;

		// Token: 0x04002517 RID: 9495
		private const Ease ShieldEasingType = Ease.OutExpo;

		// Token: 0x04002518 RID: 9496
		private const Ease StargateEasingType = Ease.OutExpo;

		// Token: 0x04002519 RID: 9497
		private const Ease VisibilityEasingType = Ease.Linear;

		// Token: 0x0400251A RID: 9498
		private VSM_Prefab_MapObject_Size? _size;

		// Token: 0x06002840 RID: 10304 RVA: 0x0004C650 File Offset: 0x0004A850
		protected void Awake()
		{
			// Awake only reports a missing ViewStateController and leaves _vsm null; every later
			// state switch dereferences _vsm, so such a label fails on its first Set.
			this._vsm = base.GetComponent<ViewStateController>();
			if (this._vsm == null)
			{
				GameError.Silent(GameErrorType.ErrLogMapLabels, "UIGalaxyObjects", string.Format("{0} missing ViewStateController", base.gameObject.name));
			}
		}

		// Token: 0x06002841 RID: 10305 RVA: 0x0004C6A8 File Offset: 0x0004A8A8
		private void Start()
		{
		}

		// Token: 0x06002842 RID: 10306 RVA: 0x0004C6AC File Offset: 0x0004A8AC
		public void Set(VSM_Prefab_MapObject_Type type, UIGalaxyObject.MapObjectSize mapObjectSize, string objectName, string objectLvl, bool shieldState = false, bool stargateState = false, bool isInBookmarks = false)
		{
			// The group is resolved before SetLabels because SetLabels picks which labels to fill
			// and which inputs to require from it.
			this._group = this.GetObjectGroup(type);
			if (!this.enabled)
			{
				this.Enable();
			}
			// An unknown type leaves the group None; SetLabels then writes nothing, returns true,
			// and the label stays enabled.
			bool flag = this.SetLabels(objectName, objectLvl);
			if (!flag)
			{
				// Disable raises OnFullyInvisible before turning the component off, so listeners
				// hear about a label that failed validation.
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
			// Type is switched before size because SetSize reads the group that SetType refreshes.
			this.SetType(type);
			this.SetSize(mapObjectSize);
			// Shield and visibility go through the cached-state check; visibility fades in over
			// VisibilityEasingSpeed (0.3 s) with linear easing.
			this.SetShieldState(shieldState, 0f, false);
			this.SetVisibilityState(true, VisibilityEasingSpeed, false);
			// The table is repositioned last, after label text and bookmark visibility have
			// changed, so the layout uses final widget sizes.
			this._table.Reposition();
		}

		// Token: 0x06002843 RID: 10307 RVA: 0x0004C758 File Offset: 0x0004A958
		public void UpdateValues(string objectName, string objectLvl, bool shieldState = false, bool stargateState = false)
		{
			// UpdateValues is a no-op on a disabled label; only Set re-enables one.
			if (!this.enabled)
			{
				return;
			}
			bool flag = this.SetLabels(objectName, objectLvl);
			if (!flag)
			{
				this.Disable();
				return;
			}
			// This overload leaves type, size and bookmark as they were and updates only the
			// labels and shield.
			this.SetShieldState(shieldState, 0f, false);
		}

		// Token: 0x06002844 RID: 10308 RVA: 0x0004C79C File Offset: 0x0004A99C
		public void UpdateValues(VSM_Prefab_MapObject_Type type, string objectName, string objectLvl, bool shieldState = false, bool stargateState = false, bool isInBookmarks = false)
		{
			if (!this.enabled)
			{
				return;
			}
			bool flag = this.SetLabels(objectName, objectLvl);
			if (!flag)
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
			// The type changes here but the size is not reapplied, so a type that moves to another
			// group keeps the previous group's size state.
			this.SetType(type);
			this.SetShieldState(shieldState, 0f, false);
			this._table.Reposition();
		}

		// Token: 0x06002845 RID: 10309 RVA: 0x0004C820 File Offset: 0x0004AA20
		public void Enable()
		{
			this.enabled = true;
		}

		// Token: 0x06002846 RID: 10310 RVA: 0x0004C82C File Offset: 0x0004AA2C
		public void Disable()
		{
			// The event is raised before enabled is cleared, so handlers still see the component
			// as enabled.
			this.OnFullyinvisible();
			this.enabled = false;
		}

		// Token: 0x06002847 RID: 10311 RVA: 0x0004C83C File Offset: 0x0004AA3C
		private void SetType(VSM_Prefab_MapObject_Type type)
		{
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Type], ViewStateEnumsPool.ObjectEnumPool[type], 0f, Ease.OutExpo, true);
			this._group = this.GetObjectGroup(type);
		}

		// Token: 0x06002848 RID: 10312 RVA: 0x0004C880 File Offset: 0x0004AA80
		public void SetSize(UIGalaxyObject.MapObjectSize mapObjectSize)
		{
			// The size state depends on the group; while the group is None the switch is skipped
			// and _size is left unchanged.
			if (this._group == UIGalaxyObject.ObjectGroup.None)
			{
				if (uLogger.CanSendLog(uLogLevel.Debug))
				{
					uLogger.Log("Skipping size switch due to unitialized group", uLogLevel.Debug);
				}
				return;
			}
			VSM_Prefab_MapObject_Size objectSize = this.GetObjectSize(mapObjectSize, this._group);
			VSM_Prefab_MapObject_Size? size = this._size;
			// _size is null until the first switch, so the first call always applies a state;
			// after that, identical sizes are skipped.
			if (size != null && size.Value == objectSize)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Size], ViewStateEnumsPool.SizeEnumPool[objectSize], 0f, Ease.OutExpo, true);
			this._size = new VSM_Prefab_MapObject_Size?(objectSize);
		}

		// Token: 0x06002849 RID: 10313 RVA: 0x0004C944 File Offset: 0x0004AB44
		public bool SetLabels(string objectName, string objectLvl)
		{
			// The None group matches no case and returns true without touching any label.
			switch (this._group)
			{
			case UIGalaxyObject.ObjectGroup.Planet:
				// A planet needs both name and level; a pirate base needs only the level.
				if (string.IsNullOrEmpty(objectName) || string.IsNullOrEmpty(objectLvl))
				{
					GameError.Silent(GameErrorType.ErrLogMapLabels, "UIGalaxyObjects", "objectName or objectLvl is empty");
					return false;
				}
				this._planetName.text = objectName;
				this._planetLvl.text = objectLvl;
				// The name is processed before the aggressor mark and bookmark anchors update, so
				// those anchors use the new text size.
				this._planetName.ProcessText(false, true);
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

		// Token: 0x0600284A RID: 10314 RVA: 0x0004CA1C File Offset: 0x0004AC1C
		public void SetShieldState(bool enable, float shieldEasingSpeed = 0f, bool force = false)
		{
			// _shield starts at the enum's default value, so a first request for that value is
			// skipped unless force is true.
			VSM_Prefab_MapObject_Shield vsm_Prefab_MapObject_Shield = (!enable) ? VSM_Prefab_MapObject_Shield.Off : VSM_Prefab_MapObject_Shield.On;
			if (vsm_Prefab_MapObject_Shield == this._shield && !force)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Shield], ViewStateEnumsPool.ShieldEnumPool[vsm_Prefab_MapObject_Shield], shieldEasingSpeed, Ease.OutExpo, true);
			this._shield = vsm_Prefab_MapObject_Shield;
		}

		// Token: 0x0600284B RID: 10315 RVA: 0x0004CA78 File Offset: 0x0004AC78
		public void SetStargateState(bool enable, float stargateEasingSpeed = 0f, bool force = false)
		{
			VSM_Prefab_MapObject_Stargate vsm_Prefab_MapObject_Stargate = (!enable) ? VSM_Prefab_MapObject_Stargate.Off : VSM_Prefab_MapObject_Stargate.On;
			if (vsm_Prefab_MapObject_Stargate == this._stargate && !force)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Stargate], ViewStateEnumsPool.StargateEnumPool[vsm_Prefab_MapObject_Stargate], stargateEasingSpeed, Ease.OutExpo, true);
			this._stargate = vsm_Prefab_MapObject_Stargate;
		}

		// Token: 0x0600284C RID: 10316 RVA: 0x0004CAD4 File Offset: 0x0004ACD4
		public void SetVisibilityState(bool enable, float visibilityEasingSpeed = 0.3f, bool force = false)
		{
			VSM_Prefab_MapObject_Visible vsm_Prefab_MapObject_Visible = (!enable) ? VSM_Prefab_MapObject_Visible.Off : VSM_Prefab_MapObject_Visible.On;
			// The same cache rule applies: a repeated request is ignored unless force is true, so
			// pass force to replay a fade on a state that is already cached.
			if (vsm_Prefab_MapObject_Visible == this._visibile && !force)
			{
				return;
			}
			this._vsm.SwitchIntoState(ViewStateEnumsPool.ManagersEnumPool[Managers.VSM_Prefab_MapObject_Visible], ViewStateEnumsPool.VisibleEnumPool[vsm_Prefab_MapObject_Visible], visibilityEasingSpeed, Ease.Linear, true);
			this._visibile = vsm_Prefab_MapObject_Visible;
		}

		// Token: 0x0600284D RID: 10317 RVA: 0x0004CB34 File Offset: 0x0004AD34
		public void OnFullyinvisible()
		{
			if (this.OnFullyInvisible != null)
			{
				this.OnFullyInvisible();
			}
		}

		// Token: 0x0600284E RID: 10318 RVA: 0x0004CB50 File Offset: 0x0004AD50
		public Vector3 GetLvlContainerPosition()
		{
			// This returns the parent of the level label, the container, and not the label itself.
			return this._planetLvl.transform.parent.position;
		}

		// Token: 0x0600284F RID: 10319 RVA: 0x0004CB78 File Offset: 0x0004AD78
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
			// An unmapped type is logged and yields None; size and label updates then do nothing
			// instead of throwing.
			default:
				GameError.Silent(GameErrorType.ErrLogMapLabels, "UIGalaxyObjects", string.Format("{0} is unknown on {1}", type, base.gameObject.name));
				return UIGalaxyObject.ObjectGroup.None;
			}
		}

		// Token: 0x06002850 RID: 10320 RVA: 0x0004CC44 File Offset: 0x0004AE44
		private VSM_Prefab_MapObject_Size GetObjectSize(UIGalaxyObject.MapObjectSize type, UIGalaxyObject.ObjectGroup group)
		{
			// Unlike GetObjectGroup, this throws for an unmapped size or group; SetSize keeps None
			// out of it by returning early.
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

		// Token: 0x02000765 RID: 1893
		public enum MapObjectState
		{
			// Token: 0x0400251C RID: 9500
			Full,
			// Token: 0x0400251D RID: 9501
			Collapsed
		}

		// Token: 0x02000766 RID: 1894
		public enum MapObjectSize
		{
			// Token: 0x0400251F RID: 9503
			Short,
			// Token: 0x04002520 RID: 9504
			Medium,
			// Token: 0x04002521 RID: 9505
			Full
		}

		// Token: 0x02000767 RID: 1895
		private enum ObjectGroup
		{
			// Token: 0x04002523 RID: 9507
			None,
			// Token: 0x04002524 RID: 9508
			Planet,
			// Token: 0x04002525 RID: 9509
			Pirate
		}
	}
}
