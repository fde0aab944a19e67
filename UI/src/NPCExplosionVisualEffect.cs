/*
 * Animates a station blowing apart: chunks under _inDestruction fly outward and shrink away,
 * debris drifts, particle bursts fire at each chunk and a shockwave plays. On its first call Init
 * caches every major chunk, its minor chunks and the matching debris; on later calls it restores
 * their saved poses. Each call then draws random emission times and sorts the chunks by them.
 * PlayExplosion walks the chunks in that order, and EmitBurst chains EmitExplosion and EmitChunk,
 * which moves each piece with MoveChunk.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.GlobalMode.Visual.ZoomVisuals;
using GameSettings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;

public class NPCExplosionVisualEffect : VisualEffect
{
    /// <summary>
    /// Parent of the debris pieces; debris child i is paired with major chunk i by sibling index.
    /// </summary>
    private Transform _inDebrees;

    /// <summary>
    /// Cached per major chunk; after Init it is ordered by EmissionTime, not by sibling index.
    /// </summary>
    private NPCStationExplosionMajorChunk[] _majorChunks;

    [SerializeField]
    private float _duration = 1;

    [SerializeField]
    private float _minRotationSpeed = 1;
    [SerializeField]
    private float _maxRotationSpeed = 2;
    [SerializeField]
    private float _minSpeed = 1;
    [SerializeField]
    private float _maxSpeed = 2;
    [SerializeField]
    private float _minExplosionDelay = 0.001f;
    [SerializeField]
    private float _maxExplosionDelay = 0.2f;
    [SerializeField]
    private float _explosionPositionDeviation = 0.01f;
    [SerializeField]
    private int _minExplosionsPerBurst = 2;
    [SerializeField]
    private int _maxExplosionsPerBurst = 5;
    [SerializeField]
    private Transform _inDestruction;
    [SerializeField]
    private ParticleSystem[] _particleSystems;
    [SerializeField]
    private GameObject MetalBaseDestrruction;
    [SerializeField]
    private GameObject MetalBaseDestrructionDebree;
    [SerializeField]
    private float _chunkDestructionDelay = 0.3f;
    [SerializeField]
    private float _chunkDebreeDriftDelay = 0.3f;
    [SerializeField]
    private float _debreeMinSpeed = 1;
    [SerializeField]
    private float _debreeMaxSpeed = 2;
    [SerializeField]
    private float _debreeMinRotationSpeed = 15f;
    [SerializeField]
    private float _debreeMaxRotationSpeed = 30f;
    [SerializeField]
    private GameObject DestructionWave;
    private Vector4 _sunPos = Vector4.zero;
    private MeshRenderer _destructionWaveLenseMR;
    private MeshRenderer _destructionWaveSwirlMR;
    private Animator destructionWaveAnimator;
    /// <summary>
    /// True until the first Init has built the chunk cache; later Inits only restore the cached
    /// poses.
    /// </summary>
    private bool _firstInit = true;
    private bool _inited;
    private Material _matDebrees;
    private Material _mat;
    private NPCExplosionState _currentState;

    /// <summary>
    /// Called once when the effect is released (handed back to its pool).
    /// </summary>
    public System.Action ReleaseHandler;
    private ZoomGroup _zoomGroup;
    private ZoomScale _zoomScale;

    /// <summary>
    /// PlayExplosion maps Beginning to phase 0, the full animation, and any other state to phase 1,
    /// which runs through every chunk without waiting.
    /// </summary>
    public enum NPCExplosionState
    {
        Default = 0,
        Beginning = 1,
        End = 2
    }

    /// <summary>
    /// Init and PlayDestruction use both zoom components, so they must sit on this GameObject.
    /// </summary>
    private void Awake()
    {
        _zoomGroup = GetComponent<ZoomGroup>();
        _zoomScale = GetComponent<ZoomScale>();
    }

    public void Init(
        Vector4 sunPos,
        Game.GlobalMode.Viewport.GlobalMapCameraViewport viewPort = null)
    {
        // The position is stored even when already initialised, but the materials receive it only
        // on a full Init; PlayDestruction passes the stored value again.
        _sunPos = sunPos;

        if (_inited)
            return;

        _inDebrees = MetalBaseDestrructionDebree.transform;

        _zoomGroup.Init(viewPort);
        _zoomScale.Init(viewPort);

        // The shockwave renderers are expected as children 0 and 1 of DestructionWave.
        if (_firstInit)
        {
            _majorChunks = new NPCStationExplosionMajorChunk[_inDestruction.childCount];

            _destructionWaveLenseMR =
                DestructionWave.transform.GetChild(0).GetComponent<MeshRenderer>();
            _destructionWaveSwirlMR =
                DestructionWave.transform.GetChild(1).GetComponent<MeshRenderer>();
        }

        MetalBaseDestrructionDebree.SetActive(true);
        // Renderer.material gives this renderer its own material instance; on the first Init that
        // instance is also assigned to every debris piece, so one SetVector reaches them all.
        _matDebrees = MetalBaseDestrructionDebree.transform.GetChild(0).GetComponent<MeshRenderer>().material;
        _matDebrees.SetVector("_WorldSpaceSunPos", sunPos);

        for (int i = 0; i < _inDestruction.childCount; i++)
        {
            Transform child = _inDestruction.GetChild(i);

            // On later plays, reactivate the minor chunks that MoveChunk hid and put the debris
            // back at its saved local pose.
            if (!_firstInit)
            {
                foreach (var minorChunk in _majorChunks[i].MinorChunkGameObject)
                {
                    minorChunk.SetActive(true);
                    child = minorChunk.transform;
                }

                if (_majorChunks[i].DebreeTransform != null)
                {
                    _majorChunks[i].DebreeTransform.gameObject.SetActive(true);
                    _majorChunks[i].DebreeTransform.localPosition = _majorChunks[i].DebreePosition;
                    _majorChunks[i].DebreeTransform.localRotation = _majorChunks[i].DebreeRotation;
                }
            }
            else
            {
                destructionWaveAnimator = DestructionWave.GetComponent<Animator>();

                _majorChunks[i] = new NPCStationExplosionMajorChunk();
                _majorChunks[i] = new NPCStationExplosionMajorChunk();
                _majorChunks[i].Index = i;

                // Major chunks beyond the number of debris children get no debris, and EmitChunk
                // then skips the drift.
                if (i < _inDebrees.childCount)
                {
                    _majorChunks[i].DebreeTransform = _inDebrees.GetChild(i);
                    _majorChunks[i].DebreeDirection = (_majorChunks[i].DebreeTransform.position - _inDebrees.position).normalized;
                    _majorChunks[i].DebreeTransform.GetComponent<MeshRenderer>().material = _matDebrees;
                    _majorChunks[i].DebreePosition = _majorChunks[i].DebreeTransform.localPosition;
                    _majorChunks[i].DebreeRotation = _majorChunks[i].DebreeTransform.localRotation;
                }

                _majorChunks[i].MinorChunkTransforms = new Transform[child.childCount];
                _majorChunks[i].MinorChunkGameObject = new GameObject[child.childCount];
                _majorChunks[i].Transform = child;
                _majorChunks[i].MinorChunkEmissionDelay = new float[child.childCount];
                _majorChunks[i].Direction = (child.position - transform.position).normalized;
                _majorChunks[i].MinorChunkDefaultPosition = new Vector3[child.childCount];
                _majorChunks[i].MinorChunkDefaultRotation = new Quaternion[child.childCount];
            }

            // Redrawn on every play; with _duration 1 a chunk emits somewhere in the first second.
            _majorChunks[i].EmissionTime = UnityEngine.Random.Range(0f, 1f) * _duration;

            int length = 0;
            if (_firstInit)
            {
                length = child.childCount;
            }
            else
            {
                length = _majorChunks[i].MinorChunkTransforms.Length;
            }

            for (int j = 0; j < length; j++)
            {
                if (_firstInit)
                {
                    _majorChunks[i].MinorChunkTransforms[j] = child.GetChild(j);
                    _majorChunks[i].MinorChunkGameObject[j] =
                        _majorChunks[i].MinorChunkTransforms[j].gameObject;
                    _majorChunks[i].MinorChunkDefaultPosition[j] =
                        _majorChunks[i].MinorChunkTransforms[j].localPosition;
                    _majorChunks[i].MinorChunkDefaultRotation[j] =
                        _majorChunks[i].MinorChunkTransforms[j].localRotation;
                    // The first minor chunk's material instance is shared by all minor chunks, so
                    // one _mat.SetVector updates every one of them.
                    if (_mat == null)
                    {
                        _mat = _majorChunks[i].MinorChunkGameObject[j].GetComponent<MeshRenderer>().material;
                    }

                    _majorChunks[i].MinorChunkGameObject[j].GetComponent<MeshRenderer>().material = _mat;
                }
                else
                {
                    _majorChunks[i].MinorChunkTransforms[j].localPosition =
                        _majorChunks[i].MinorChunkDefaultPosition[j];
                    _majorChunks[i].MinorChunkTransforms[j].localRotation =
                        _majorChunks[i].MinorChunkDefaultRotation[j];
                }

                // MoveChunk shrinks minor chunks towards zero, so their scale is reset here.
                _majorChunks[i].MinorChunkTransforms[j].localScale = Vector3.one;
                _majorChunks[i].MinorChunkEmissionDelay[j] =
                    UnityEngine.Random.Range(_minExplosionDelay, _maxExplosionDelay);
            }
        }

        _mat.SetVector("_WorldSpaceSunPos", sunPos);
        _firstInit = false;

        // Sorting lets PlayExplosion walk chunks in emission order; the restore pass uses only
        // each chunk's own cached data, so it does not depend on this order.
        _majorChunks = _majorChunks.OrderBy(q => q.EmissionTime).ToArray();

        _inited = true;
    }

    [ContextMenu("Play")]
    public override void Play()
    {
        base.Play();
        PlayDestruction();
    }

    public override void Stop()
    {
        // Release stops the effect first: the handler set for this play runs once.
        var handler = ReleaseHandler;
        ReleaseHandler = null;
        if (handler != null)
        {
            handler();
        }
    }

    private void PlayDestruction(NPCExplosionState state = NPCExplosionState.Beginning)
    {
        // Re-runs Init so that chunks hidden or moved by the last play are restored before this
        // one starts.
        Init(_sunPos);
        _zoomGroup.Activate();
        _zoomScale.Activate();
        DestructionWave.SetActive(true);
        _destructionWaveLenseMR.enabled = true;
        _destructionWaveSwirlMR.enabled = true;
        _currentState = state;
        StartCoroutine(PlayExplosion());
    }

    private IEnumerator PlayExplosion()
    {
        // With phase 0, skip is never true and at most one chunk is emitted per frame; with phase
        // 1, every index is below phase × Length, so the loop never yields and emits every chunk
        // in a single frame.
        float phase = _currentState == NPCExplosionState.Beginning ? 0 : 1;
        MetalBaseDestrruction.SetActive(true);
        _inited = false;
        phase = Mathf.Clamp01(phase);

        int explosionCounter = 0;
        float elapsed = 0;
        bool skip = false;

        while (explosionCounter < _majorChunks.Length)
        {
            // elapsed counts from the start of this coroutine, and EmitBurst then waits
            // EmissionTime again, so a chunk with EmissionTime 0.4 starts near 0.4 s and its
            // particles fire near 0.8 s.
            elapsed += Time.deltaTime;

            skip = explosionCounter < phase * _majorChunks.Length;

            if (_majorChunks[explosionCounter].EmissionTime < elapsed)
            {
                StartCoroutine(EmitBurst(_majorChunks[explosionCounter], skip, phase));
                explosionCounter++;
            }

            if (!skip)
                yield return null;
        }

        // Uses skip from the last chunk, so the shockwave animates only when that chunk was not
        // skipped.
        if (!skip)
        {
            destructionWaveAnimator.Play("DestructionWaveLense");
        }

        yield return new WaitForSeconds(_duration + 1);

        _destructionWaveLenseMR.enabled = false;
        _destructionWaveSwirlMR.enabled = false;
    }

    private IEnumerator EmitBurst(NPCStationExplosionMajorChunk majorChunk, bool skip, float phase)
    {
        if (!skip)
        {
            yield return new WaitForSeconds(majorChunk.EmissionTime);

            // The upper bound is excluded, so the defaults give 2 to 4; EmitExplosion decrements
            // before emitting, so a count of n yields n - 1 particles.
            int numOfExplosions = UnityEngine.Random.Range(_minExplosionsPerBurst, _maxExplosionsPerBurst);

            StartCoroutine(EmitExplosion(majorChunk.Transform.position, numOfExplosions));
        }

        StartCoroutine(EmitChunk(majorChunk, skip, phase));
    }

    private IEnumerator EmitChunk(NPCStationExplosionMajorChunk majorChunk, bool skip, float phase)
    {
        if (!skip)
            yield return new WaitForSeconds(_chunkDestructionDelay);

        for (int i = 0; i < majorChunk.MinorChunkTransforms.Length; i++)
        {
            // Each piece flies along the chunk's outward direction, bent by the piece's own offset
            // from the chunk centre.
            Vector3 minorchunkDirection =
                (majorChunk.MinorChunkTransforms[i].position - majorChunk.Transform.position).normalized;
            Vector3 direction = (majorChunk.Direction + minorchunkDirection).normalized;
            float rotationSpeed = UnityEngine.Random.Range(_minRotationSpeed, _maxRotationSpeed);
            if (UnityEngine.Random.Range(0f, 1f) > .5f)
                rotationSpeed *= -1;

            // Minor chunks start at phase 1, run for 1 second, and are scaled down and hidden at
            // the end.
            StartCoroutine(MoveChunk(
                majorChunk.MinorChunkTransforms[i],
                direction,
                UnityEngine.Random.Range(_minSpeed, _maxSpeed),
                rotationSpeed,
                1,
                1,
                phase,
                scale: true));
        }

        if (!skip)
            yield return new WaitForSeconds(_chunkDebreeDriftDelay);

        if (majorChunk.DebreeTransform != null)
        {
            // Debris runs five times longer and keeps its size and visibility.
            StartCoroutine(MoveChunk(
                majorChunk.DebreeTransform,
                majorChunk.DebreeDirection,
                UnityEngine.Random.Range(_debreeMinSpeed, _debreeMaxSpeed),
                UnityEngine.Random.Range(_debreeMinRotationSpeed, _debreeMaxRotationSpeed),
                1,
                5,
                phase,
                scale: false));
        }
    }

    private IEnumerator MoveChunk(
        Transform t,
        Vector3 direction,
        float speed,
        float rotationSpeed,
        float currentPhase,
        float chunkDuration,
        float animationPhase,
        bool scale = true)
    {
        // currentPhase falls from 1 to 0 by deltaTime / chunkDuration each step; movement and spin
        // scale with currentPhase squared, so at 0.5 the piece moves at a quarter of full speed
        // and its scale is sqrt(0.5), about 0.71.
        while (currentPhase > 0)
        {
            t.position += direction * (speed * Time.deltaTime * currentPhase * currentPhase);
            t.rotation *= Quaternion.Euler(0, rotationSpeed * Time.deltaTime * currentPhase * currentPhase, 0);

            if (scale)
            {
                t.localScale = Vector3.one * Mathf.Sqrt(currentPhase);
            }

            currentPhase -= Time.deltaTime * (1f / chunkDuration);

            // With animationPhase 0 this waits after every step; with animationPhase 1 the
            // condition needs currentPhase below 0, so the whole flight runs in one frame and the
            // piece lands at its final pose.
            if (currentPhase < 1f - animationPhase)
                yield return new WaitForSeconds(Time.deltaTime);
        }

        if (currentPhase <= 0 && scale)
            t.gameObject.SetActive(false);
    }

    private IEnumerator EmitExplosion(Vector3 basePosition, int explosionCounter)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_minExplosionDelay, _maxExplosionDelay));

        explosionCounter--;

        if (explosionCounter > 0)
        {
            var emitParams = new ParticleSystem.EmitParams();
            // The offsets are 0 to 1 on x and y only, times _explosionPositionDeviation, so
            // explosions spread only towards positive x and y of the base position.
            emitParams.position = basePosition + new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 0) * _explosionPositionDeviation;
            int index = UnityEngine.Random.Range(0, _particleSystems.Length);
            _particleSystems[index].Emit(emitParams, 1);
            // Recursion continues until the counter reaches zero: a count of 3 gives two
            // particles.
            StartCoroutine(EmitExplosion(basePosition, explosionCounter));
        }
    }
}
