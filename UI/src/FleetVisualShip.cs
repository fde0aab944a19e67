/*
 * Represents one ship in a formation: its layout offset, a small time-driven bob, and the Unity
 * objects that draw it, which are a lazily created holder transform plus either an atlas billboard
 * or a pooled 3D model. Position combines the formation's position and rotation with the ship's
 * base and animated offsets, scaled by ShipFormationOffset and the controller's zoom multipliers.
 * UpdateVisuals copies that position to the holder and rescales the billboard. Billboards are
 * found in an atlas by the key from GetTypeRotationHash: CreateBillboarData renders the ship into
 * an atlas slot, CreateVisualBillboard looks the slot up, and DestroyVisualBillboard frees the
 * slot and the objects.
 */
using Client.Helpers;
using JetBrains.Annotations;
using System;
using UnityEngine;
using SA.Shared.Presentation;

[Serializable]
public class FleetVisualShip
{
    /// <summary>
    /// Ship type id; it names the holder GameObject and is the key the controller uses to hand out
    /// and take back 3D model transforms.
    /// </summary>
    public string Name;
    /// <summary>
    /// Layout offset in formation space before rotation, written by the formation constructor.
    /// </summary>
    public Vector3 BaseLocalPosition;
    /// <summary>
    /// Bob offset, rewritten by UpdateAnimatedPosition and added to BaseLocalPosition in Position.
    /// </summary>
    public Vector3 AnimatedPosition;
    /// <summary>
    /// Type spacing times the controller's global distance multiplier, read once in the
    /// constructor, so later changes to that multiplier are not picked up.
    /// </summary>
    public float ZDistance;
    public float XDistance;

    /// <summary>
    /// Set by GetBillboardData or CreateBillboarData, and cleared when the billboard data is
    /// released.
    /// </summary>
    [NonSerialized] public FleetDynamicAtlas atlas;
    [NonSerialized] public Transform BillboardTransform;
    [NonSerialized] public Transform Ship3DTransform;

    /// <summary>
    /// Slot in the atlas; set to -1 once the slot is released.
    /// </summary>
    public int atlasIndex;
    /// <summary>
    /// Cell coordinates from IndexToXy divided by the atlas GridResolution, giving values between 0
    /// and 1.
    /// </summary>
    public Vector2 uv;

    /// <summary>
    /// Base billboard scale, set in CreateVisualBillboard together with BillboardTransform and
    /// multiplied by Scale and the zoom factors in UpdateVisuals.
    /// </summary>
    private Vector3 _billboarScale;
    public float AnimationAmplitudeX;
    public float AnimationAmplitudeY;
    public float AnimationAmplitudeZ;
    private MeshRenderer _meshRenderer;
    /// <summary>
    /// Starts at 0, so until it is set, Position collapses to the formation position.
    /// </summary>
    private float _shipFormationOffset;
    private float _scale;
    [NonSerialized]
    public FleetVisualFormationShipType FormationShipType;
    [NonSerialized]
    public FleetVisualShipFormation Formation;
    private Transform _transform;
    [NonSerialized]
    private FleetVisualController _fleetVisualController;

    public FleetVisualShip(FleetVisualFormationShipType type, FleetVisualShipFormation formation, FleetVisualController fleetVisualController, float animationX, float animationY, float animationZ)
    {
        Name = type.ShipTypeSource.Id;

        FormationShipType = type;
        Formation = formation;
        _fleetVisualController = fleetVisualController;
        ZDistance = type.ShipTypeSource.ZDistance * _fleetVisualController.GlobalDistanceMultiplierActual;
        XDistance = type.ShipTypeSource.XDistance * _fleetVisualController.GlobalDistanceMultiplierActual;

        AnimationAmplitudeX = animationX;
        AnimationAmplitudeY = animationY;
        AnimationAmplitudeZ = animationZ;
    }

    /// <summary>
    /// Looks up the renderer on the billboard once and caches it; while there is no billboard,
    /// nothing is cached and the next call tries again.
    /// </summary>
    [NotNull]public MeshRenderer MeshRenderer
    {
        get
        {
            if (_meshRenderer != null)
            {
                return _meshRenderer;
            }
            if (BillboardTransform != null)
            {
                _meshRenderer = BillboardTransform.GetComponent<MeshRenderer>();
            }
            return _meshRenderer;
        }
    }

    public float ShipFormationOffset
    {
        get
        {
            return _shipFormationOffset;
        }
        set
        {
            _shipFormationOffset = value;
            // Only refreshes once the holder exists; before that, the new value is simply used
            // when the holder is created.
            if (_transform != null)
            {
                UpdateVisuals();
            }
        }
    }

    public float Scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
            if (_transform != null)
            {
                UpdateVisuals();
            }
        }
    }

    public Vector3 Position
    {
        get
        {
            // Example: base (2,0,-3), no bob, offset 1 and both zoom multipliers 1 give
            // Formation.Position + Rotation*(2,0,-3); a zoom product of 0.5 halves that distance.
            return Formation.Position +
                   Formation.Rotation * (BaseLocalPosition + AnimatedPosition) * _shipFormationOffset * _fleetVisualController.ZoomShipDistanceMultiplier * _fleetVisualController.ZoomFormationScaleMultiplier;
        }
    }

    public Transform Transform
    {
        get
        {
            if (_transform == null)
            {
                // Position is set before SetParent, which keeps world position by default, so the
                // holder appears at the computed spot under the formation.
                var newTransform = new GameObject(Name);
                _transform = newTransform.transform;
                _transform.position = Position;
                _transform.SetParent(Formation.Transform);
                _transform.rotation = Quaternion.identity;
            }
            return _transform;
        }
    }

    public void UpdateAnimatedPosition()
    {
        // Every ship uses the same time, so all ships bob in phase; X and Z both follow the sine,
        // so they move together.
        var time = Time.time;
        AnimatedPosition = new Vector3(
            Mathf.Sin(time) * AnimationAmplitudeX,
            Mathf.Cos(time) * AnimationAmplitudeY,
            Mathf.Sin(time) * AnimationAmplitudeZ
        );
    }

    public void UpdateVisuals()
    {
        if (_transform == null)
        {
            return;
        }
        // _transform is already non-null here, so the Transform getter does not create a new
        // holder.
        Transform.position = Position;
        if (BillboardTransform == null)
        {
            return;
        }
        // Example: base scale 2, Scale 1.5, ship zoom 0.5 and formation zoom 1 give a local scale
        // of 1.5.
        BillboardTransform.localScale = _billboarScale * _scale * _fleetVisualController.ZoomShipScaleMultiplier * _fleetVisualController.ZoomFormationScaleMultiplier;
    }

    /// <summary>
    /// Concatenates the ship type index, the formation angle and the angle's digit count as decimal
    /// text, then parses it. Example: index 3 and angle 88 give "3882", i.e. 3882. Index -1 (type not
    /// in the list) yields a leading minus sign.
    /// </summary>
    public int GetTypeRotationHash()
    {
        var angleString = Formation.RotationAngle.ToString();
        var hashString = _fleetVisualController.ShipTypes.IndexOf(FormationShipType.ShipTypeSource) + angleString + angleString.Length;
        return Convert.ToInt32(hashString);
    }

    public void UpdateBillboardRotation()
    {
        if (BillboardTransform == null)
        {
            if (uSubLog.FleetVisual.CanSendLog(uLogLevel.Info))
            {
                uSubLog.FleetVisual.LogInfo("Billboard transform is null for " + (Formation != null ? Formation.Id.ToString() : "<null>"));
            }
            return;
        }

        // Copies the camera's rotation and then turns the quad half a turn about its own up axis,
        // in that order.
        BillboardTransform.rotation = _fleetVisualController.BillboardCamera.transform.rotation;
        BillboardTransform.Rotate(Vector3.up, 180f, Space.Self);
    }

    public void CreateVisualBillboard()
    {
        // Fills atlas, atlasIndex and uv from the controller using the type-rotation key.
        GetBillboardData();
        if (atlas == null)
        {
            if (uSubLog.FleetVisual.CanSendLog(uLogLevel.Info))
            {
                uSubLog.FleetVisual.LogInfo("Atlas is null for " + (Formation != null ? Formation.Id.ToString() : "<null>"));
            }
            return;
        }

        // Parented without keeping world position, so the billboard sits at the holder's origin.
        BillboardTransform = _fleetVisualController.GetBillboard(atlas, uv, Formation.Direction, Formation.RotationAngle);
        BillboardTransform.SetParent(Transform, false);
        // Fixed factor times the atlas tile-to-camera ratio and the global ship scale; Scale is
        // applied on top in the next line.
        _billboarScale = Vector3.one * 1.379f * atlas.TileToCamera * _fleetVisualController.GlobalShipScaleMultiplierActual;
        BillboardTransform.localScale = _billboarScale * Scale;
        UpdateBillboardRotation();
    }

    public void DestroyVisualBillboard()
    {
        // Releases the atlas slot and the billboard before the holder, whose destruction also
        // removes its children.
        ReleaseBillboarData();
        DestroyTransform();
    }

    private void DestroyTransform()
    {
        if (_transform != null)
        {
            UnityEngine.Object.DestroyImmediate(_transform.gameObject);
        }
        else if (uSubLog.FleetVisual.CanSendLog(uLogLevel.Info))
        {
            uSubLog.FleetVisual.LogInfo("Transform is null upon removal for " + (Formation != null ? Formation.Id.ToString() : "<null>"));
        }
    }

    public Transform CreateShip3D(bool prerender = false)
    {
        // The prerender flag picks the controller's prerender variant; the same flag has to be
        // passed back to DestroyShip3D.
        var transform = _fleetVisualController.GetShipTransform(Name, prerender);
        transform.rotation = Quaternion.identity;
        transform.SetParent(Transform, false);
        Ship3DTransform = transform;
        return transform;
    }

    /// <summary>
    /// The model is first parented to the holder, then moved under baseTransform with its world
    /// pose kept, and then placed at position with the formation's rotation.
    /// </summary>
    public Transform CreateShip3D(Vector3 position, Transform baseTransform, bool prerender = false)
    {
        var transform = CreateShip3D(prerender);
        transform.rotation = Formation.Rotation;
        transform.SetParent(baseTransform, true);
        transform.position = position;
        return transform;
    }

    private void GetBillboardData()
    {
        var hashString = GetTypeRotationHash();
        atlas = _fleetVisualController.GetAtlas(hashString);
        if (atlas != null)
        {
            atlasIndex = _fleetVisualController.GetAtlasIndex(hashString);
            uv = atlas.IndexToXy(atlasIndex);
            // Example: IndexToXy returns (3,1) and GridResolution is 8, giving uv (0.375, 0.125).
            uv = new Vector2(uv.x / atlas.GridResolution, uv.y / atlas.GridResolution);
        }
        else
        {
            Debug.LogError("No billboard data found: " + Name + "(" + Formation.Direction + "/" + Formation.RotationAngle + " Id: " + Formation.Id + "). Hash: " + hashString);
        }
    }

    /// <summary>
    /// Frees any old slot, then renders the normal 3D model and then the prerender model into an
    /// atlas that has room for the type's resolution, taking both from the prerender space and
    /// releasing each after its capture.
    /// </summary>
    public void CreateBillboarData(bool overriteHashesOnly)
    {
        if (atlas != null)
        {
            atlas.ReleaseAtlasIndex(atlasIndex);
        }

        atlas = null;

        CreateShip3D(Vector3.zero, _fleetVisualController.ShipsPrerenderSpaceTransform);
        atlas = _fleetVisualController.GetAtlasWithFreeSpace(FormationShipType.ShipTypeSource.atlasResolution);
        if (atlas != null)
        {
            // Only this first capture sets atlasIndex and uv; the return value of the second
            // capture is not used.
            atlasIndex = atlas.StoreInAtlas(_fleetVisualController.GetFreeCamera(), GetTypeRotationHash(), false, true);
            uv = atlas.IndexToXy(atlasIndex);
            uv = new Vector2(uv.x / atlas.GridResolution, uv.y / atlas.GridResolution);
        }

        // The first model goes back to the pool before the prerender model is taken, so only one
        // model sits in the prerender space at a time.
        DestroyShip3D();
        CreateShip3D(Vector3.zero, _fleetVisualController.ShipsPrerenderSpaceTransform, true);
        if (atlas != null)
        {
            atlas.StoreInAtlas(_fleetVisualController.GetFreeCamera(), GetTypeRotationHash(), true, true);
        }
        DestroyShip3D(true);
    }

    private void ReleaseBillboarData()
    {
        if (atlas != null)
        {
            atlas.ReleaseAtlasIndex(atlasIndex);
        }
        else if (uSubLog.FleetVisual.CanSendLog(uLogLevel.Warning))
        {
            uSubLog.FleetVisual.LogWarning("Atlas is null for " + (Formation != null ? Formation.Id.ToString() : "<null>"));
        }

        atlas = null;
        atlasIndex = -1;
        if (BillboardTransform != null)
        {
            BillboardTransform.gameObject.DestroyWithMaterialsAndSharedMeshes();
        }
    }

    private void DestroyShip3D(bool prerended = false)
    {
        // Hands Ship3DTransform back to the controller under Name; prerended must match the flag
        // used when it was created.
        _fleetVisualController.ReleaseShipTransform(Ship3DTransform, Name, prerended);
    }

}
