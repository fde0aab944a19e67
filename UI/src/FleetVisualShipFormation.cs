/*
 * Builds a group of ships that share one position and rotation and drives their visuals. The
 * constructor scales the requested counts down to MaxShips, creates one entry per ship type, which
 * supplies the FleetVisualShip objects, sorts them by FormationPriority and lays out each ship's
 * BaseLocalPosition in rows or rings. UpdateDirection snaps the rotation to the controller's
 * AngleRound and derives RotationAngle, which becomes part of each ship's atlas key. UpdateVisuals
 * moves the lazily created transform and refreshes ship billboards while the parent line's icon is
 * visible. CheckIfValid checks the linked flight every frame and reports false only after it has
 * been invalid for 15 seconds.
 */
using Game.GlobalMode.Visual.Fleets;
using JetBrains.Annotations;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class FleetVisualShipFormation
{
    /// <summary>
    /// Cap on the total number of ships after scaling in the constructor.
    /// </summary>
    public int MaxShips;
    public List<FleetVisualFormationShipType> ShipsTypes;
    public List<FleetVisualShip> Ships;

    public Vector2 uv;
    public Vector3 Position;
    public Vector3 Direction;
    public Quaternion Rotation;
    /// <summary>
    /// Even whole number from UpdateDirection, used in each ship's atlas key.
    /// </summary>
    public int RotationAngle;

    public Transform IconBillboard;
    public MeshRenderer IconBillboardMR;
    public Material IconBillboardSharedMaterial;
    public Transform BillboardTransform;
    public Transform ShipBillboardsGroupTransform;
    public Transform Ship3DGroupTransform;

    public bool UseLodModeFull3D;
    public bool UseLodModeSeparatedShipsBillboards;
    public bool UseLodModeMonolithBillboard;
    public bool IsDestroyed;

    public enum FormationType
    {
        Linear,
        Spherical
    }

    /// <summary>
    /// Shared across all formations; each construction takes the next value as Id.
    /// </summary>
    private static int _idsGenerator;

    [NonSerialized]
    private FleetVisualController _fleetVisualController;
    private Transform _transform;
    private FleetLine _parentLine;
    /// <summary>
    /// Remaining grace time in seconds before CheckIfValid reports false, or null when no countdown
    /// is running.
    /// </summary>
    private float? _destroyTime;

    public FleetVisualShipFormation(string[] shipId, int[] amount, Vector3 direction, FleetVisualController fleetVisualController, int maxShips = 10,
        FormationType formationType = FormationType.Linear)
    {
        Id = _idsGenerator++;
        _fleetVisualController = fleetVisualController;
        Direction = direction.normalized;
        // Needs _fleetVisualController already assigned, because it reads AngleRound.
        UpdateDirection(direction);
        ShipsTypes = new List<FleetVisualFormationShipType>();
        Ships = new List<FleetVisualShip>();
        MaxShips = maxShips;
        var totalAmount = amount.Sum();
        var totalSizeChange = 0;
        // Copied so that the scaling below leaves the caller's array unchanged.
        amount = (int[])amount.Clone();

        if (totalAmount > MaxShips)
        {
            for (int i = 0; i < amount.Length; i++)
            {
                // Example: amounts {8,2} with MaxShips 5 (total 10): Lerp(1,5,0.8)=4.2 rounds to 4
                // and Lerp(1,5,0.2)=1.8 rounds to 2, so the sum is 6; a type with any share gets
                // at least 1.
                amount[i] = Mathf.RoundToInt(Mathf.Lerp(1, MaxShips, (float)amount[i] / totalAmount));
                totalSizeChange += amount[i];
            }
        }

        var iterator = 0;
        // Takes one ship from the first largest count until the total fits; continuing the
        // example, 6 > 5 turns {4,2} into {3,2}. When no scaling happened, totalSizeChange is 0
        // and this loop is skipped.
        while (totalSizeChange > MaxShips)
        {
            var maximum = 0;
            for (int i = 0; i < amount.Length; i++)
            {
                if (maximum < amount[i])
                {
                    maximum = amount[i];
                    iterator = i;
                }
            }
            amount[iterator]--;
            totalSizeChange--;
        }

        for (var i = 0; i < shipId.Length; i++)
        {
            // The match ignores case; List.Find returns null when no type has this id.
            var fleetVisualShipTypeSource = _fleetVisualController.ShipTypes.Find(q => q.Id.ToLower() == shipId[i].ToLower());
            // amount[i] goes with shipId[i], so both arrays must line up index for index.
            var fleetVisualFormationShipType = new FleetVisualFormationShipType(fleetVisualShipTypeSource, amount[i], this, _fleetVisualController);
            ShipsTypes.Add(fleetVisualFormationShipType);
            Ships.AddRange(fleetVisualFormationShipType.Ships);
        }

        // OrderBy is stable, so types with equal priority keep the order they were requested in.
        ShipsTypes = ShipsTypes.OrderBy(q => q.ShipTypeSource.FormationPriority).ToList();
        Ships = Ships.OrderBy(q => q.FormationShipType.ShipTypeSource.FormationPriority).ToList();

        // A lone ship is centred with no bob, but only in play mode; in the editor it still gets a
        // layout below.
        if (Ships.Count == 1 && Application.isPlaying)
        {
            Ships[0].BaseLocalPosition = Vector3.zero;
            Ships[0].AnimationAmplitudeX = 0;
            Ships[0].AnimationAmplitudeY = 0;
            Ships[0].AnimationAmplitudeZ = 0;
            return;
        }

        // Ship 0 keeps its default zero offset. The others fill rings: the first ring has 3 ships
        // 120° apart, each later ring has one more ship and starts half a step further round, and
        // each ring is turned a further 90° about X. Ring radius is distance plus the ship's own
        // ZDistance, and each ship is also pushed along Z by sin(i)·radius·0.33.
        if (formationType == FormationType.Spherical)
        {
            var sphereRotation = Quaternion.identity;
            var distance = Ships[0].ZDistance;
            float angleOffset = 0;
            var step = 0;

            sphereRotation *= Quaternion.Euler(90, 0, 0);
            var numberInStep = 3;
            var angle = 360f / numberInStep;
            for (var i = 1; i < Ships.Count; i++)
            {
                for (var amountInStep = 0; amountInStep < numberInStep; amountInStep++)
                {
                    if (i > Ships.Count - 1)
                    {
                        break;
                    }
                    var currentDistance = distance + Ships[i].ZDistance;
                    var quaternion = Quaternion.Euler(0, angle * amountInStep + angleOffset, 0);
                    var point = new Vector3(0, 0, -currentDistance);
                    point = quaternion * point;
                    point = sphereRotation * point;

                    Ships[i].BaseLocalPosition = point + new Vector3(0, 0, 1) * Mathf.Sin(i) * currentDistance * 0.33f;
                    if (amountInStep < numberInStep - 1)
                    {
                        // Moves to the next ship inside the ring, except after the ring's last
                        // slot, because the outer for loop adds the next increment.
                        i++;
                    }

                }
                // Example: after the first ring, 4 ships 90° apart with a 45° start offset; next
                // comes 5 ships 72° apart, offset 36°.
                numberInStep++;
                angle = 360f / numberInStep;
                angleOffset = angle * 0.5f;

                if (i > Ships.Count - 1)
                {
                    break;
                }

                sphereRotation *= Quaternion.Euler(90, 0, 0);
                step++;
                if (step % 2 != 0)
                {
                    // The base distance grows only on odd ring steps, so the rings move outward
                    // every other ring.
                    distance += Ships[i].ZDistance;
                }
            }
        }

        // First pass lays ships left to right: each ship adds its own XDistance plus the previous
        // ship's (the first ship counts its own twice, because of the clamp), and once the sum
        // passes RowLength a new row starts at x 0. Z is set in the second pass.
        if (formationType == FormationType.Linear)
        {
            var iteration = 0;
            float offsetZ = 0;
            float offsetX = 0;
            var rows = new List<List<FleetVisualShip>>();
            var newRow = new List<FleetVisualShip>();

            while (iteration < Ships.Count)
            {
                // Example: every XDistance is 1 and RowLength is 5, so the offsets are 2 and 4,
                // then 6 exceeds 5 and that ship starts a new row at x 0.
                offsetX += Ships[iteration].XDistance + Ships[Mathf.Clamp(iteration - 1, 0, Ships.Count - 1)].XDistance;
                if (offsetX > _fleetVisualController.RowLength)
                {
                    rows.Add(newRow);
                    newRow = new List<FleetVisualShip>();
                    offsetX = 0.0f;
                }

                newRow.Add(Ships[iteration]);

                Ships[iteration].BaseLocalPosition = new Vector3(offsetX, 0, offsetZ);
                iteration++;

                if (iteration == Ships.Count)
                {
                    // Closes the last row. With no ships the loop never runs and rows stays empty.
                    rows.Add(newRow);
                    break;
                }
            }
            float offsetCheckZ = 0;
            float lastMaximumZ = 0;

            // Second pass centres each row by subtracting its mean x, and sets each row back along
            // -Z by the previous row's largest ZDistance plus its own.
            for (var iRow = 0; iRow < rows.Count; iRow++)
            {
                float value = 0;
                float maxz = 0;
                for (var iShip = 0; iShip < rows[iRow].Count; iShip++)
                {
                    if (maxz < rows[iRow][iShip].ZDistance)
                    {
                        maxz = rows[iRow][iShip].ZDistance;
                    }
                    value += rows[iRow][iShip].BaseLocalPosition.x;
                }
                if (iRow != 0)
                {
                    // Example: row 0 has a largest ZDistance of 2 and sits at z 0; row 1 has 3 and
                    // goes to z -5.
                    offsetCheckZ -= lastMaximumZ + maxz;
                }
                lastMaximumZ = maxz;
                value /= rows[iRow].Count;

                for (var iShip = 0; iShip < rows[iRow].Count; iShip++)
                {
                    rows[iRow][iShip].BaseLocalPosition = new Vector3(rows[iRow][iShip].BaseLocalPosition.x - value, rows[iRow][iShip].BaseLocalPosition.y, offsetCheckZ);
                }
            }
        }
    }

    [NotNull]
    public Transform Transform
    {
        get
        {
            if (_transform == null)
            {
                // Created on first access under the controller's front render transform and named
                // after Id.
                var newTransform = new GameObject("Formation_" + Id);
                _transform = newTransform.transform;
                _transform.SetParent(_fleetVisualController.ShipsRenderFrontTransform);
            }
            return _transform;
        }
    }

    public int Id { get; private set; }

    public IFlight Flight
    {
        get;
        private set;
    }

    /// <summary>
    /// Both values must be set for IsVisible and CheckIfValid to succeed.
    /// </summary>
    public void AddParent(FleetLine line, IFlight flight)
    {
        _parentLine = line;
        Flight = flight;
    }

    public void DestroyVisualBillboard()
    {
        if (BillboardTransform != null && BillboardTransform.gameObject != null)
        {
            UnityEngine.Object.DestroyImmediate(BillboardTransform.gameObject);
        }
    }

    public void UpdateBillboardRotation(bool isForce = false)
    {
        foreach (var fleetVisualShip in Ships)
        {
            // Billboards are turned and moved only while visible or when forced, but the bob keeps
            // advancing for every ship.
            if (isForce || IsVisible())
            {
                fleetVisualShip.UpdateBillboardRotation();
                fleetVisualShip.UpdateVisuals();
            }
            fleetVisualShip.UpdateAnimatedPosition();
        }
    }

    public void SetScale(float scale = 1.0f, float shipFormationOffset = 1.0f)
    {
        foreach (var fleetVisualShip in Ships)
        {
            // Each setter calls the ship's UpdateVisuals once its holder exists.
            fleetVisualShip.Scale = scale;
            fleetVisualShip.ShipFormationOffset = shipFormationOffset;
        }
    }

    public void CreateSeparateShipsBillboards()
    {
        foreach (var fleetVisualShip in Ships)
        {
            fleetVisualShip.CreateVisualBillboard();
        }
    }

    private void DestroySeparateShipsBillboards()
    {
        foreach (var fleetVisualShip in Ships)
        {
            fleetVisualShip.DestroyVisualBillboard();
        }
    }

    public void PlayAppearAnimation(Action<object> endAnimationHandler, object context)
    {
        _fleetVisualController.PlayAppearAnimation(this, endAnimationHandler, context);
    }

    public void InstantAppear(Action<object> endAnimationHandler, object context)
    {
        _fleetVisualController.PlayAppearAnimation(this, endAnimationHandler, context);
    }

    public void PlayDisppearAnimation(Action<object> endAnimationHandler, object context)
    {
        _fleetVisualController.PlayDisappearAnimation(this, endAnimationHandler, context);
    }

    public bool IsVisible()
    {
        return _parentLine != null && _parentLine.iconMesh != null && _parentLine.iconMesh.isVisible;
    }

    public void DestroyFormationTransform()
    {
        IsDestroyed = true;
        // Ship billboards and holders go first, with immediate destruction; the formation object
        // is destroyed at the end of the frame.
        DestroySeparateShipsBillboards();
        DestroyVisualBillboard();
        if (_transform != null)
        {
            UnityEngine.Object.Destroy(_transform.gameObject);
        }
    }

    public void UpdateVisuals(bool isForce = false)
    {
        if (Transform == null)
        {
            return;
        }

        Transform.position = Position;
        Transform.rotation = Rotation;

        UpdateBillboardRotation(isForce);
    }

    public static float CalculateAngle(Vector3 from, Vector3 to)
    {
        // The z Euler angle of the rotation that turns world up onto the vector from 'from' to
        // 'to'.
        return Quaternion.FromToRotation(Vector3.up, to - from).eulerAngles.z;
    }

    public void UpdateDirection(Vector3 direction)
    {
        // Looks along direction with world back as up, then snaps each Euler angle to a multiple
        // of AngleRound.
        Rotation = Quaternion.LookRotation(direction, Vector3.back);
        Vector3 eulerAngles = Rotation.eulerAngles;

        float angleRound = _fleetVisualController.AngleRound;
        // Example: AngleRound 15 and an angle of 37 give 37/15 ≈ 2.47, which rounds to 2 and
        // becomes 30.
        eulerAngles = new Vector3(
            Mathf.Round(eulerAngles.x / angleRound) * angleRound,
            Mathf.Round(eulerAngles.y / angleRound) * angleRound,
            Mathf.Round(eulerAngles.z / angleRound) * angleRound
        );

        Rotation = Quaternion.Euler(eulerAngles);
        if (_transform != null)
        {
            Transform.rotation = Rotation;
        }

        // Turns the snapped rotation's right vector into an angle, floors it and doubles it, so
        // the result is always even; for example 44.6 gives 44 and then 88.
        int roundedAngle = Mathf.FloorToInt(CalculateAngle(Vector3.right, Rotation * Vector3.right)) * 2;

        if (roundedAngle == 90)
        {
            // A result of 90 is stored as 88, so both share the same atlas key.
            roundedAngle = 88;
        }

        RotationAngle = roundedAngle;
    }

    /// <summary>
    /// A formation counts as invalid when it is destroyed, has no parent line or flight, or its
    /// flight is not OnMission or Performing, or is in one of those states with an end time already
    /// reached. The first invalid call starts a 15-second countdown and still returns true; a later
    /// valid call cancels the countdown.
    /// </summary>
    public bool CheckIfValid()
    {
        bool shouldBeDestroyed = false;

        if (IsDestroyed)
        {
            shouldBeDestroyed = true;
        }
        else if (_parentLine == null)
        {
            shouldBeDestroyed = true;
        }
        else if (Flight == null)
        {
            shouldBeDestroyed = true;
        }
        else
        {
            if (Flight.Status == FlightStatusType.OnMission || Flight.Status == FlightStatusType.Performing)
            {
                if (Flight.TimeFlightEnded <= SharedTime.Instance.Now)
                {
                    shouldBeDestroyed = true;
                }
            }

            if (Flight.Status != FlightStatusType.OnMission && Flight.Status != FlightStatusType.Performing)
            {
                shouldBeDestroyed = true;
            }
        }

        if (!shouldBeDestroyed && _destroyTime.HasValue)
        {
            _destroyTime = null;
        }

        else if (shouldBeDestroyed)
        {
            if (_destroyTime.HasValue)
            {
                // Counts down by frame time. Example: at 60 frames per second it takes about 900
                // invalid calls to reach 0, and then one false is returned and the timer is
                // cleared.
                _destroyTime = _destroyTime - Time.deltaTime;
                if (_destroyTime <= 0)
                {
                    _destroyTime = null;
                    return false;
                }
            }
            else
            {
                _destroyTime = 15f;
            }
        }

        return true;
    }
}
