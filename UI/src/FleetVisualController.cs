/*
 * Builds and drives the world-map fleet visuals, from flight data through pooled ship models and
 * billboard quads to the animations that show and hide them. AddFormation and AddProbe turn flight
 * data into formations, and Update refreshes each one every frame and removes any that fail
 * CheckIfValid. The controller pools ship model transforms by ship id, with a separate pool for
 * prerender models, plus billboard cameras and texture atlases, and builds billboard quads that
 * point at atlas tiles. Coroutines show or hide a formation's ships one after another. Start
 * fetches the map camera viewport and then calls Init, which creates the pool dictionaries and
 * hidden pool parents that ship pooling depends on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Utilities.GameObject;
using Game;
using Game.Common.Modes;
using Game.GlobalMode;
using Game.GlobalMode.Viewport;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using SA.Shared.Presentation;

public class FleetVisualController : MonoBehaviour
{
	public int MaxShipsPerFleet = 10;

	[SerializeField] private float GlobalFormationScale = 1.5f;
	[SerializeField] private float GlobalDistanceMultiplier = 1f;

	/// <summary>
	/// Init overwrites this with GlobalDistanceMultiplier * GlobalFormationScale, so with the
	/// defaults 1 * 1.5 it becomes 1.5; the 0.1 initializer only holds until Init runs.
	/// </summary>
	[HideInInspector] public float GlobalDistanceMultiplierActual = 0.1f;
	[SerializeField] private float GlobalShipScaleMultiplier = 1f;

	/// <summary>
	/// Init sets this to GlobalShipScaleMultiplier * GlobalFormationScale (1 * 1.5 = 1.5 by
	/// default), and GetBillboard multiplies every billboard's scale by it.
	/// </summary>
	[HideInInspector] public float GlobalShipScaleMultiplierActual = 1f;
	[SerializeField] private float GlobalShipRenderScaleMultiplier = 1.2f;
	[SerializeField] private AnimationCurve FormationAppearCurve;
	[SerializeField] private float formationApperDuration = 2f;
	[SerializeField] private AnimationCurve ShipAppearCurve;
	[SerializeField] private float shipApperDuration = 1.5f;
	[SerializeField] private AnimationCurve zoomFormationScaleCurve;
	[SerializeField] private AnimationCurve zoomShipScaleCurve;
	[SerializeField] private AnimationCurve zoomShipDistanceCurve;

	/// <summary>
	/// Each zoom multiplier evaluates its curve at the viewport's NormalizedZoom and falls back to
	/// 1 until Start has fetched the viewport.
	/// </summary>
	public float ZoomFormationScaleMultiplier
	{
		get
		{
			if (_globalMapCameraViewport == null)
			{
				return 1;
			}
			return zoomFormationScaleCurve.Evaluate(_globalMapCameraViewport.NormalizedZoom);
		}
	}

	public float ZoomShipScaleMultiplier
	{
		get
		{
			if (_globalMapCameraViewport == null)
			{
				return 1;
			}
			return zoomShipScaleCurve.Evaluate(_globalMapCameraViewport.NormalizedZoom);
		}
	}

	public float ZoomShipDistanceMultiplier
	{
		get
		{
			if (_globalMapCameraViewport == null)
			{
				return 1;
			}

			return zoomShipDistanceCurve.Evaluate(_globalMapCameraViewport.NormalizedZoom);
		}
	}

	public float RowLength = 0.5f;
	public int AngleRound = 15;

	public float MaxAnimationX = 0.05f;
	public float MaxAnimationY = 0.05f;
	public float MaxAnimationZ = 0.1f;
	public int CameraResolution = 512;

	public List<FleetVisualShipTypeSource> ShipTypes;

	/// <summary>
	/// Keyed by ship type id; each stack holds spare instances parked under the inactive ShipsPool
	/// object, so they are not rendered while pooled.
	/// </summary>
	public Dictionary<string, Stack<Transform>> ShipPoolTransforms;

	public Dictionary<string, Stack<Transform>> ShipPrerendedPoolTransforms;

	public Camera BillboardCamera;

	public List<FleetDynamicAtlas> TextureAtlasList;

	public Material BillboardTextureMaterial;

	public GameObject FleetIcon;

	public List<FleetVisualShipFormation> Formations;

	/// <summary>
	/// GetFreeCamera moves cameras from this stack into UsedCameras, and ForceUpdate moves all of
	/// them back.
	/// </summary>
	public Stack<Camera> CameraPool;

	public Stack<Camera> UsedCameras;

	public Transform ShipsPrerenderSpaceTransform;
	[HideInInspector] public Transform ShipsRenderFrontTransform;

	[SerializeField] private bool initForPrerender = false;


	private Transform _shipsPoolTransform;
	private Transform _shipsPrerendedPoolTransform;
	private Transform _cameraPoolTransform;
	private MeshFilter _billboardMf;

	private IEnumerator _formationSequence;
	private IEnumerator _shipSequence;
	private GlobalMapCameraViewport _globalMapCameraViewport;
	void Start()
	{
		// Reaches the global map mode's viewport through the scene manager, and must run before
		// the zoom properties return anything but 1.
		_globalMapCameraViewport = Core.MainApplication.Instance.GetScene<GameSceneManager>().GetMode<GlobalMapGameMode>(GameModeType.GlobalMap).ModeModel.GlobalMapCameraViewport;
		Init();
	}

	/// <summary>
	/// Calling this again destroys the previous pool parents, together with every pooled instance
	/// under them, and replaces the pool dictionaries with empty ones.
	/// </summary>
	public void Init()
	{
		BillboardCamera.enabled = false;
		GlobalDistanceMultiplierActual = GlobalDistanceMultiplier * GlobalFormationScale;
		GlobalShipScaleMultiplierActual = GlobalShipScaleMultiplier * GlobalFormationScale;

		ShipPoolTransforms = new Dictionary<string, Stack<Transform>>();
		ShipPrerendedPoolTransforms = new Dictionary<string, Stack<Transform>>();

		if (_shipsPoolTransform != null)
		{
			Destroy(_shipsPoolTransform.gameObject);
		}

		if (_shipsPrerendedPoolTransform != null)
		{
			Destroy(_shipsPrerendedPoolTransform.gameObject);
		}

		if (ShipsRenderFrontTransform != null)
		{
			Destroy(ShipsRenderFrontTransform.gameObject);
		}

		GameObject transformObject = new GameObject("ShipsPool");
		_shipsPoolTransform = transformObject.transform;
		_shipsPoolTransform.SetParent(ShipsPrerenderSpaceTransform);
		// Deactivating the pool parents hides every ship parked under them without having to touch
		// each ship.
		transformObject.SetActive(false);
		transformObject = new GameObject("PrerendedShipsPool");
		_shipsPrerendedPoolTransform = transformObject.transform;
		_shipsPrerendedPoolTransform.SetParent(ShipsPrerenderSpaceTransform);
		transformObject.SetActive(false);

		transformObject = new GameObject("ShipsRenderFront");
		ShipsRenderFrontTransform = transformObject.transform;
		ShipsRenderFrontTransform.SetParent(transform);
	}

	/// <summary>
	/// Resets every ship to full scale and full formation offset, so ships caught halfway through
	/// an animation when the object was disabled come back fully shown.
	/// </summary>
	private void OnEnable()
	{
		foreach (var formation in Formations)
		{
			foreach (var ship in formation.Ships)
			{
				ship.Scale = 1;
				ship.ShipFormationOffset = 1;
			}
		}
	}

	public void ForceUpdate()
	{
		// Returns every camera handed out since the last call to the pool, then lets each atlas
		// flagged with RepoolReqired rebuild its render textures.
		if (UsedCameras != null && UsedCameras.Count > 0)
		{
			this.ReleaseUsedCameras();
		}
		foreach (var textureAtlas in TextureAtlasList)
		{
			if (textureAtlas.RepoolReqired)
			{
				textureAtlas.RePoolRenderTextures();
			}
		}
	}

	void Update()
	{
		if (Application.isPlaying)
		{
			// Invalid formations are gathered first and removed after the loop, because removing
			// from Formations inside the foreach would throw InvalidOperationException.
			List<FleetVisualShipFormation> invalidFormations = null;
			foreach (var formation in Formations)
			{
				if (!formation.CheckIfValid())
				{
					if (invalidFormations == null)
					{
						invalidFormations = new List<FleetVisualShipFormation>();
					}
					invalidFormations.Add(formation);
					continue;
				}
				formation.UpdateVisuals(false);
			}

			if (invalidFormations != null)
			{
				foreach (var invalidFormation in invalidFormations)
				{
					if (uSubLog.FleetVisual.CanSendLog(uLogLevel.Debug))
					{
						uSubLog.FleetVisual.Log("Removing invalid formation " + invalidFormation.Id);
					}
					RemoveFormation(invalidFormation);
				}
				invalidFormations = null;
			}
		}
	}

	/// <summary>
	/// Builds a quad that shows one tile of the atlas. uv is the tile's lower-left corner, and each
	/// tile spans 1 / GridResolution; with GridResolution 4 and uv (0.25, 0.5) the quad covers U
	/// 0.25 to 0.5 and V 0.5 to 0.75.
	/// </summary>
	public Transform GetBillboard(FleetDynamicAtlas atlas, Vector2 uv, Vector3 direction, int rotationAngle)
	{
		// Create the object
		var billboardGO = new GameObject("Billboard");
		var mf = billboardGO.AddComponent<MeshFilter>();

		var mr = billboardGO.AddComponent<MeshRenderer>();

		billboardGO.layer = 16;

		mr.sharedMaterial = atlas.GetMaterial();

		// Make the mesh
		Mesh mesh = GetOrCreateBillboarMesh();

		mesh.name = "Billboard " + uv.x + "  " + uv.y;

		float uvTileSize = 1f / atlas.GridResolution;

		// set uv to a tile in the texture atlas
		Vector2[] uvs = new Vector2[4]
		{
		new Vector2(uv.x + uvTileSize, uv.y + 0),
		new Vector2(uv.x + 0, uv.y + 0),
		new Vector2(uv.x + uvTileSize, uv.y + uvTileSize),
		new Vector2(uv.x + 0, uv.y + uvTileSize)
		};

		// normalized uv inside tile
		Vector2[] uvTileNormalized = new Vector2[4]
		{
		new Vector2(1, 0),
		new Vector2(0, 0),
		new Vector2(1, 1),
		new Vector2(0, 1)
		};

		// update the mesh data
		mesh.uv = uvs;
		// Vertex colour carries direction.x and direction.y in red and green and the rotation
		// angle scaled to 0 to 1 in blue (90 becomes 0.25); uv2 repeats the direction and uv3
		// holds the corner position inside the tile.
		Vector2[] uv2 = new Vector2[4];
		Color[] color = new Color[4];
		for (int i = 0; i < uv2.Length; i++)
		{
			color[i] = new Color(direction.x,direction.y, (float)rotationAngle/360);
			uv2[i] = new Vector2(direction.x, direction.y);
		}
		mesh.colors = color;
		mesh.uv2 = uv2;
		mesh.uv3 = uvTileNormalized;

		mf.sharedMesh = mesh;
		mf.mesh = mesh;

		// The quad is aligned with the billboard camera and then turned 180 degrees about its own
		// Y axis; the U coordinates above run opposite to local X to match that turn.
		billboardGO.transform.rotation = BillboardCamera.transform.rotation;
		billboardGO.transform.Rotate(Vector3.up, 180, Space.Self);
		// The size grows with the atlas's TileToCamera and with GlobalShipScaleMultiplierActual.
		billboardGO.transform.localScale = Vector3.one * 1.379f * atlas.TileToCamera * GlobalShipScaleMultiplierActual;

		return billboardGO.transform;
	}

	/// <summary>
	/// Builds the source quad once: four vertices from -0.5 to 0.5 in X and Y at Z 0, two
	/// triangles, and normals facing -Z. The source is parented under the prerender space, and
	/// every call returns a new instantiated copy of its mesh.
	/// </summary>
	private Mesh GetOrCreateBillboarMesh()
	{
		if (_billboardMf == null)
		{
			var mfGo = new GameObject("BillboardMeshSource");
			mfGo.transform.SetParent(ShipsPrerenderSpaceTransform);
			_billboardMf = mfGo.AddComponent<MeshFilter>();
			Vector3[] vertices = new Vector3[4]
			{
			new Vector3(-0.5f, -0.5f, 0),
			new Vector3(0.5f, -0.5f, 0),
			new Vector3(-0.5f, 0.5f, 0),
			new Vector3(0.5f, 0.5f, 0)
			};
			int[] tris = new int[6]
			{
				// lower left triangle
				0, 1, 2,
				// upper right triangle
				2, 1, 3
			};

			Vector3[] normals = new Vector3[4];
			for (int i = 0; i < 4; i++)
			{
				normals[i] = Vector3.back;
			}

			Mesh m = new Mesh();
			m.vertices = vertices;
			m.triangles = tris;
			m.normals = normals;
			_billboardMf.sharedMesh = m;

			// Bounds are computed from the vertices so the copies made from this mesh start with
			// correct bounds.
			m.RecalculateBounds();
		}
		return GameObjectUtilities.Instantiate(_billboardMf.mesh);

	}

	public void PlayAppearAnimation(FleetVisualShipFormation formation, Action<object> endAnimationHandler, object context)
	{
		// Returns without starting anything while the controller's own object is inactive, so in
		// that case the end handler is never called.
		if (!gameObject.activeSelf)
		{
			return;
		}
		// Only the latest formation sequence is kept in this field; starting a new one does not
		// stop sequences already running.
		_formationSequence = FormationAppearSequence(formation, endAnimationHandler, context, formationApperDuration);
		StartCoroutine(_formationSequence);
	}

	public void PlayDisappearAnimation(FleetVisualShipFormation formation, Action<object> endAnimationHandler, object context)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		_formationSequence = FormationDispppearSequence(formation, endAnimationHandler, context);
		// Also requires activeInHierarchy, so no coroutine is started when a parent object is
		// inactive.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(_formationSequence);
		}
	}

	/// <summary>
	/// Starts ship animations from the last index down to 0. The index is FormationAppearCurve at 1
	/// - progress, times Count - 1; with 5 ships and a straight curve, progress 0.1 gives (int)(0.9
	/// * 4) = 3. Only ship 0's animation carries the end handler, so the handler depends on the
	/// curve bringing the index down to 0.
	/// </summary>
	IEnumerator FormationAppearSequence(FleetVisualShipFormation formation, Action<object> endAnimationHandler, object context, float duration)
	{
		var elapsed = 0f;
		// Starting at Count means the first computed index, which is at most Count - 1, always
		// fires.
		var indexFired = formation.Ships.Count;
		while (elapsed <= duration)
		{
			elapsed += Time.deltaTime;

			// A zero duration gives progress 1 at once; the loop still runs one frame because it
			// tests elapsed <= duration before adding time.
			var progress = duration > 0
				? elapsed / duration
				: 1f;
			var currentIndex = (int)(FormationAppearCurve.Evaluate(1-progress) * (formation.Ships.Count - 1));

			if (indexFired > currentIndex)
			{
				_shipSequence = currentIndex == 0
					? ShipAppearSequence(formation.Ships[currentIndex], endAnimationHandler, context)
					: ShipAppearSequence(formation.Ships[currentIndex], null, null);
				StartCoroutine(_shipSequence);
				indexFired = currentIndex;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Runs the other way, from index 0 up to Count - 1, using FormationAppearCurve at progress.
	/// Ship 0 fires first and carries the end handler, so the handler runs when that first ship has
	/// finished shrinking, not when the whole formation is gone.
	/// </summary>
	IEnumerator FormationDispppearSequence(FleetVisualShipFormation formation, Action<object> endAnimationHandler, object context)
	{
		var elapsed = 0f;
		// Starting at -1 lets index 0 fire on the first frame.
		var indexFired = -1;
		while (elapsed < formationApperDuration)
		{
			elapsed += Time.deltaTime;
			var progress = elapsed / formationApperDuration;
			var currentIndex = (int)(FormationAppearCurve.Evaluate(progress) * (formation.Ships.Count - 1));
			if (indexFired < currentIndex)
			{
				if (currentIndex == 0)
				{
					_shipSequence = ShipDisappearSequence(formation.Ships[currentIndex], endAnimationHandler, context);
				}
				else
				{
					_shipSequence = ShipDisappearSequence(formation.Ships[currentIndex], null, null);
				}
				StartCoroutine(_shipSequence);
				indexFired = currentIndex;
			}

			yield return null;
		}
	}


	/// <summary>
	/// Drives the ship's scale and formation offset together from ShipAppearCurve over
	/// shipApperDuration, then passes context to the end handler through NullCheckInvoke.
	/// </summary>
	IEnumerator ShipAppearSequence(FleetVisualShip ship, Action<object> endAnimationHandler, object context)
	{
		var elapsed = 0f;
		while (elapsed < shipApperDuration)
		{
			elapsed += Time.deltaTime;
			var progress = elapsed / shipApperDuration;
			var scale = ShipAppearCurve.Evaluate(progress);
			ship.Scale = scale;
			ship.ShipFormationOffset = scale;
			yield return null;
		}
		endAnimationHandler.NullCheckInvoke(context);
	}


	/// <summary>
	/// Plays the same curve backwards (1 - progress), so the ship shrinks and pulls in toward the
	/// formation.
	/// </summary>
	IEnumerator ShipDisappearSequence(FleetVisualShip ship, Action<object> endAnimationHandler, object context)
	{
		var elapsed = 0f;
		while (elapsed < shipApperDuration)
		{
			elapsed += Time.deltaTime;
			var progress = elapsed / shipApperDuration;
			var scale = ShipAppearCurve.Evaluate(1 - progress);
			ship.Scale = scale;
			ship.ShipFormationOffset = scale;
			yield return null;
		}
		endAnimationHandler.NullCheckInvoke(context);
	}


	/// <summary>
	/// Returns the first atlas whose GetAtlasIndex does not give -1 for this hash, or null when
	/// none has it.
	/// </summary>
	public FleetDynamicAtlas GetAtlas(int hash)
	{
		foreach (var atlas in TextureAtlasList)
		{
			if (atlas.GetAtlasIndex(hash) != -1)
			{
				return atlas;
			}
		}
		return null;
	}

	/// <summary>
	/// The index returned belongs to whichever atlas holds the hash first, not to a position across
	/// all atlases; -1 means no atlas has it.
	/// </summary>
	public int GetAtlasIndex(int hash)
	{
		foreach (var atlas in TextureAtlasList)
		{
			var index = atlas.GetAtlasIndex(hash);
			if (index != -1)
			{
				return index;
			}
		}
		return -1;
	}

	public Camera GetFreeCamera()
	{
		Camera freeCam;
		// When the pool is empty, a clone of BillboardCamera is pushed first, so the Pop below
		// always finds a camera.
		if (CameraPool.Count == 0)
		{
			var goCam = GameObjectUtilities.Instantiate(BillboardCamera.gameObject, _cameraPoolTransform);
			goCam.transform.SetParent(_cameraPoolTransform);
			freeCam = goCam.GetComponent<Camera>();
			CameraPool.Push(freeCam);
		}
		freeCam = CameraPool.Pop();
		// The camera is tracked as used until ForceUpdate returns it to the pool.
		UsedCameras.Push(freeCam);
		return freeCam;
	}

	private void ReleaseUsedCameras()
	{
		while (UsedCameras.Count > 0)
		{
			CameraPool.Push(UsedCameras.Pop());
		}
	}

	public Transform GetShipTransform(string shipId, bool prerended = false)
	{

		if (prerended)
		{
			return GetPrerendedShipTransform(shipId);
		}

		// The stack for an id is created on first request. If no entry in ShipTypes has this id,
		// no instance is created and Pop throws InvalidOperationException.
		if (!ShipPoolTransforms.ContainsKey(shipId))
		{
			ShipPoolTransforms[shipId] = new Stack<Transform>();
		}

		if (ShipPoolTransforms[shipId].Count == 0)
		{
			foreach (var shipType in ShipTypes)
			{
				if (shipType.Id != shipId)
				{
					continue;
				}
				var shipTransform = GameObjectUtilities.Instantiate(shipType.Lod1);
				// Scale is the type's own scale times GlobalShipRenderScaleMultiplier, so a type
				// scale of 2 gives 2 * 1.2 = 2.4.
				shipTransform.transform.localScale = Vector3.one * shipType.Scale * GlobalShipRenderScaleMultiplier;
				shipTransform.transform.SetParent(_shipsPoolTransform);
				ShipPoolTransforms[shipId].Push(shipTransform.transform);
				break;
			}
		}

		var transform = ShipPoolTransforms[shipId].Pop();
		// Passing false keeps the local position, rotation and scale as they are instead of
		// preserving the world pose.
		transform.SetParent(ShipsPrerenderSpaceTransform, false);
		return transform;
	}

	/// <summary>
	/// Same as the ordinary path, but it instantiates Lod1Prerender and keeps its instances in a
	/// separate pool.
	/// </summary>
	private Transform GetPrerendedShipTransform(string shipId)
	{
		if (!ShipPrerendedPoolTransforms.ContainsKey(shipId))
		{
			ShipPrerendedPoolTransforms[shipId] = new Stack<Transform>();
		}

		if (ShipPrerendedPoolTransforms[shipId].Count == 0)
		{
			foreach (var shipType in ShipTypes)
			{
				if (shipType.Id != shipId)
				{
					continue;
				}
				var shipTransform = GameObjectUtilities.Instantiate(shipType.Lod1Prerender);
				shipTransform.transform.localScale = Vector3.one * shipType.Scale * GlobalShipRenderScaleMultiplier;
				shipTransform.transform.SetParent(_shipsPrerendedPoolTransform);
				ShipPrerendedPoolTransforms[shipId].Push(shipTransform.transform);
				break;
			}
		}

		var transform = ShipPrerendedPoolTransforms[shipId].Pop();
		transform.SetParent(ShipsPrerenderSpaceTransform, false);
		return transform;
	}

	/// <summary>
	/// The id and prerended flag must match the ones used when the transform was taken; the pool
	/// entry for an id only exists after a Get, so an unknown id throws KeyNotFoundException.
	/// </summary>
	public void ReleaseShipTransform(Transform shipTransform, string shipId, bool prerended = false)
	{
		if (shipTransform == null)
		{
			return;
		}

		if (_shipsPoolTransform == null)
		{
			// this happen when unity releaseworld on exit
			return;
		}
		if (!prerended)
		{
			shipTransform.SetParent(_shipsPoolTransform);
			ShipPoolTransforms[shipId].Push(shipTransform);
		}
		else
		{
			shipTransform.SetParent(_shipsPrerendedPoolTransform);
			ShipPrerendedPoolTransforms[shipId].Push(shipTransform);
		}

	}

	public FleetDynamicAtlas GetAtlasWithFreeSpace(int resolution)
	{
		// Reuses the first atlas with the same tile resolution that still has room. Otherwise it
		// appends a new one with MaxShipsPerFleet * 2 as its capacity argument and a size of
		// resolution * 16 capped at 2048; resolution 64 gives 1024 and 256 gives 2048.
		foreach (var atlas in TextureAtlasList)
		{
			if (atlas.TileResolution == resolution && atlas.HasFreeSpace())
			{
				return atlas;
			}
		}
		TextureAtlasList.Add(new FleetDynamicAtlas(resolution, BillboardTextureMaterial, CameraResolution,
			MaxShipsPerFleet*2, Mathf.Min(resolution * 16, 2048)));
		return TextureAtlasList[TextureAtlasList.Count - 1];
	}

	public FleetVisualShipFormation AddProbe(Vector3 position, Vector3 direction)
	{
		// Builds a one-entry formation with the id "probe" and an amount of 1.
		return AddRepresentation(new string[] { "probe" }, new int[] { 1 }, position, direction);
	}

	public FleetVisualShipFormation AddFormation(IFlight flight, Vector3 position, Vector3 direction)
	{
		var units = new List<EntityInfo>();

		// A flight can be a FleetFlight, a FlightReportInfo, or both, and units from every
		// matching source are merged.
		var fleetFlight = flight as FleetFlight;
		var flightReport = flight as FlightReportInfo;
		if (fleetFlight != null)
		{
			units.AddRange(fleetFlight.Fleet.ConvertUnitsToEntityInfo());
		}

		if (flightReport != null)
		{
			units.AddRange(flightReport.Units);
		}

		if (units.Count > 0)
		{
			// Units with a Value of zero or less are dropped; if that leaves nothing,
			// AddRepresentation gets empty arrays and logs an error instead of returning a
			// formation.
			var formation = this.AddRepresentation(units.Where(x => x.Value > 0).Select(x => x.Id).ToArray(), units.Where(x => x.Value > 0).Select(x => x.Value).ToArray(), position, direction);
			return formation;
		}

		return null;
	}

	private FleetVisualShipFormation AddRepresentation(string[] shipId, int[] amount, Vector3 position, Vector3 direction)
	{
		// Ship ids and amounts are parallel arrays, so an empty array or mismatched lengths are
		// rejected.
		if (shipId == null || amount == null || shipId.Length == 0 || shipId.Length != amount.Length)
		{
			uSubLog.FleetVisual.LogError("Invalid fleet data");
			return null;
		}
		var formation = new FleetVisualShipFormation(shipId, amount, direction, this, MaxShipsPerFleet, FleetVisualShipFormation.FormationType.Linear)
		{
			Position = position,
		};
		// Billboards are built only in play mode; in the editor the formation is added without
		// them.
		if (Application.isPlaying)
			formation.CreateSeparateShipsBillboards();

		if (Formations == null)
		{
			Formations = new List<FleetVisualShipFormation>();
		}

		this.Formations.Add(formation);

		if (uSubLog.FleetVisual.CanSendLog(uLogLevel.Debug))
		{
			uSubLog.FleetVisual.Log("Adding formation. " + formation.Id + " Angle: " + formation.RotationAngle + ". Formation count " + Formations.Count);
		}
		return formation;
	}

	public void RemoveFormation(FleetVisualShipFormation formation)
	{
		// The formation's transforms are destroyed before the list removal is tried, so this also
		// happens for a formation the list does not contain.
		formation.DestroyFormationTransform();

		if (!this.Formations.Remove(formation) && uSubLog.FleetVisual.CanSendLog(uLogLevel.Warning))
		{
			uSubLog.FleetVisual.LogWarning("Failed removing formation");
		}

		if (uSubLog.FleetVisual.CanSendLog(uLogLevel.Debug))
		{
			uSubLog.FleetVisual.Log("Removing formation: " + formation.Position + "/" + formation.RotationAngle + ". Formations count: " + Formations.Count);
		}
	}

	/// <summary>
	/// With destroyAll false, formations whose flight status is OnMission or Performing keep their
	/// transforms; ClearFormations always passes true.
	/// </summary>
	private void DestroyAllTransfroms(bool destroyAll)
	{
		if (Formations != null)
		{
			foreach (var formation in Formations)
			{
				if (destroyAll)
				{
					formation.DestroyFormationTransform();
				}
				else
				{
					var status = formation.Flight.Status;
					if (status != FlightStatusType.OnMission && status != FlightStatusType.Performing)
					{
						formation.DestroyFormationTransform();
					}
				}
			}
		}
	}

	private void ClearFormations()
	{
		// An empty list is replaced by a new one rather than cleared, which also covers a null
		// list.
		if (Formations != null && Formations.Count > 0)
		{
			this.DestroyAllTransfroms(true);
			this.Formations.Clear();
		}
		else
		{
			Formations = new List<FleetVisualShipFormation>();
		}
	}
	public void Deactivate()
	{
		this.ClearFormations();
	}
}

/// <summary>
/// Holds the ships of one type inside a formation. The constructor creates shipsAmount ships, each
/// with its own random animation amplitude between 0 and the controller's MaxAnimationX,
/// MaxAnimationY and MaxAnimationZ.
/// </summary>
[System.Serializable]
public class FleetVisualFormationShipType
{
	public string Name;
	/// <summary>
	/// Only the type's Id, copied into Name, is kept for serialization; the source reference itself
	/// is excluded.
	/// </summary>
	[System.NonSerialized] public FleetVisualShipTypeSource ShipTypeSource;
	public readonly int ShipsAmount;
	public Vector3 FormationPosition;

	public List<FleetVisualShip> Ships;

	public FleetVisualFormationShipType(FleetVisualShipTypeSource typeSource, int shipsAmount, FleetVisualShipFormation formation, FleetVisualController fleetVisualController)
	{
		Name = typeSource.Id;
		ShipTypeSource = typeSource;
		ShipsAmount = shipsAmount;
		Ships = new List<FleetVisualShip>();
		for (int i = 0; i < shipsAmount; i++)
		{
			var animationX = UnityEngine.Random.Range(0, fleetVisualController.MaxAnimationX);
			var animationY = UnityEngine.Random.Range(0, fleetVisualController.MaxAnimationY);
			var animationZ = UnityEngine.Random.Range(0, fleetVisualController.MaxAnimationZ);
			Ships.Add(new FleetVisualShip(this, formation, fleetVisualController, animationX, animationY, animationZ));
		}
	}

}
