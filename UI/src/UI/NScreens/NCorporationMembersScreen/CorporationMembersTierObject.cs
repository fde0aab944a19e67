/*
 * Stands in for one member's row and borrows a real member view from the pool only while its own
 * widget is visible. Init stores the model and callbacks, and Ready switches processing on. After
 * that, each Update returns the view when the widget goes out of sight and takes one again when it
 * comes back. Release stops processing, gives back or detaches the view, clears the references and
 * sets both ids to -1.
 */
using System;
using Core;
using QUATELOR.Screens;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UnityEngine;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationMembersTierObject : MonoBehaviour
    {
        [SerializeField]
        protected UIWidget Widget;

        public int UserId { get; set; }
        public long UserPower { get; set; }

        protected CorporationMemberView MemberObject;
        protected CorporationMemberFullViewModel ModelData;

        /// <summary>
        /// While false, which is before Ready and after Release, Update and ProcessPool do nothing.
        /// </summary>
        private bool _isInited;

        private CorporationMembersScreenElementsPool _pool;
        private Action<Action, CorporationMemberInfo, UserCorporationMemberInfo, CorporationMemberView> _interactionAction;
        private Action<CorporationMemberFullViewModel, Vector3> _toolTipAction;
        private UIScrollView _parentScrollView;

        public void Init(CorporationMemberFullViewModel data, CorporationMembersScreenElementsPool pool, Action<Action, CorporationMemberInfo, UserCorporationMemberInfo, CorporationMemberView> interactionPopupAction, Action<CorporationMemberFullViewModel, Vector3> tooltipAction, UIScrollView parentScrollView)
        {
            _parentScrollView = parentScrollView;
            _pool = pool;
            _interactionAction = interactionPopupAction;
            _toolTipAction = tooltipAction;
            ModelData = data;
            UserId = ModelData.Info.UserId;
            UserPower = ModelData.Info.Power;
            gameObject.SetActive(true);
        }

        public void Update()
        {
            if (!_isInited) return;
            ProcessPool();
        }

        private void ProcessPool()
        {
            if (!_isInited) return;

            // An off-screen placeholder gives its view back so the pool can reuse it for visible
            // rows.
            if (!Widget.isVisible)
            {
                if (MemberObject != null)
                {
                    MemberObject.ReturnObject();
                    MemberObject = null;
                }
            }

            if (Widget.isVisible)
            {
                if (MemberObject == null)
                {
                    GetPoolObject();
                }
            }
        }

        public void Ready()
        {
            _isInited = true;
            ProcessPool();
        }

        public void Release()
        {
            _isInited = false;

            // With no view held, any children left behind are unparented instead.
            if (MemberObject == null)
                gameObject.transform.DetachChildren();
            else
                MemberObject.ReturnObject();
            MemberObject = null;

            ModelData = null;
            _pool = null;
            _interactionAction = null;

            // -1 marks the object as released.
            UserId = -1;
            UserPower = -1;
        }

        private void GetPoolObject()
        {
            if (_pool != null)
            {
                // TryGetFreeItem makes a new row when the pool is empty, so poolObject is not null
                // here.
                var poolObject = _pool.TryGetFreeItem();
                if (MemberObject != null)
                {
                    MemberObject.ReturnObject();
                }

                // Existing children are cleared before the pooled row is parented here.
                NGUITools.DestroyChildren(gameObject.transform);
                NGUITools.SetParent(poolObject, gameObject);
                // Lets NGUI widgets in the moved row pick up their new parent panel.
                NGUITools.MarkParentAsChanged(poolObject);

                MemberObject = poolObject.GetComponent<CorporationMemberView>();

                // Unity's bool conversion is false when the row has no CorporationMemberView, and
                // in that case the row stays unset.
                if (MemberObject)
                {
                    // Makes the row as wide as this placeholder's widget.
                    MemberObject.SetWidth(Widget.width);
                    MemberObject.Activate(ModelData, _interactionAction, _toolTipAction, _parentScrollView);
                }
            }
        }
    }
}
