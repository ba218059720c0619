// Stand-in for Unity's ParticleSystem, its modules and ParticleSystemRenderer: settings are held as
// data (a module read from a system writes through to it), Play/Stop/isPlaying keep play state;
// no particles are simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemCollisionMode { Collision3D, Collision2D }
    public enum ParticleSystemCollisionQuality { High, Medium, Low }
    public enum ParticleSystemCollisionType { Planes, World }
    public enum ParticleSystemInheritVelocityMode { Initial, Current }
    public enum ParticleSystemNoiseQuality { Low, Medium, High }
    public enum ParticleSystemShapeType { Sphere = 0, Cone = 4, Box = 5, Circle = 10 }
    public enum ParticleSystemMeshShapeType { Vertex, Edge, Triangle }
    public enum ParticleSystemAnimationType { WholeSheet, SingleRow }
    public enum ParticleSystemAnimationRowMode { Custom, Random, MeshIndex }
    public enum ParticleSystemTrailTextureMode { Stretch, Tile }
    public enum ParticleSystemOverlapAction { Ignore, Kill, Callback }
    public enum ParticleSystemSubEmitterType { Birth, Collision, Death }
    public enum ParticleSystemSubEmitterProperties { InheritNothing = 0 }
    public enum ParticleSystemRenderSpace { View, World, Local }
    public enum ParticleSystemRenderMode { Billboard, Stretch, Mesh = 4 }
    public enum ParticleSystemSortMode { None, Distance, OldestInFront, YoungestInFront }
    public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }
    [System.Flags] public enum UVChannelFlags { UV0 = 1, UV1 = 2, UV2 = 4, UV3 = 8 }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public partial class ParticleSystem : Component
    {
        /// <summary>
        /// The flag starts false and only Play and Stop change it. So a system with
        /// main.playOnAwake true is not playing here until Play is called, unlike Unity, which
        /// starts it on awake. A non-looping system also keeps isPlaying true after its duration,
        /// whereas Unity stops it once it finishes.
        /// </summary>
        bool playing;

        public partial struct MinMaxCurve
        {
            /// <summary>
            /// Holds only a constant here; Unity's MinMaxCurve also has a mode, min and max
            /// constants and curves.
            /// </summary>
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public partial struct MinMaxGradient
        {
            /// <summary>
            /// Holds one colour only; Unity's MinMaxGradient also carries gradients and a mode.
            /// </summary>
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public partial struct Burst
        {
            public float time;
            /// <summary>
            /// count is a short here, whereas in Unity Burst.count is a MinMaxCurve. A Unity burst
            /// also has a cycle count, repeat interval and probability, which this stub leaves out.
            /// </summary>
            public short count;
            public Burst(float time, short count) { this.time = time; this.count = count; }
        }

        public partial class MainModule
        {
            public Transform customSimulationSpace { get; set; }
            public float duration { get; set; } = 5f;
            public MinMaxCurve gravityModifier { get; set; }
            public bool loop { get; set; } = true;
            public int maxParticles { get; set; } = 1000;
            public bool playOnAwake { get; set; } = true;
            public bool prewarm { get; set; }
            public float flipRotation { get; set; }
            public ParticleSystemScalingMode scalingMode { get; set; }
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
            public float simulationSpeed { get; set; } = 1f;
            public MinMaxGradient startColor { get; set; } = Color.white;
            public MinMaxCurve startDelay { get; set; }
            public MinMaxCurve startLifetime { get; set; } = 5f;
            public MinMaxCurve startRotation { get; set; }
            public bool startRotation3D { get; set; }
            public MinMaxCurve startRotationX { get; set; }
            public MinMaxCurve startRotationY { get; set; }
            public MinMaxCurve startRotationZ { get; set; }
            public MinMaxCurve startSize { get; set; } = 1f;
            public bool startSize3D { get; set; }
            public MinMaxCurve startSizeX { get; set; }
            public MinMaxCurve startSizeY { get; set; }
            public MinMaxCurve startSizeZ { get; set; }
            public MinMaxCurve startSpeed { get; set; } = 5f;
        }

        public partial class CollisionModule
        {
            public bool enabled { get; set; }
            public MinMaxCurve bounce { get; set; }
            public LayerMask collidesWith { get; set; }
            public MinMaxCurve dampen { get; set; }
            public bool enableDynamicColliders { get; set; }
            public MinMaxCurve lifetimeLoss { get; set; }
            public int maxCollisionShapes { get; set; }
            public float maxKillSpeed { get; set; }
            public float minKillSpeed { get; set; }
            public ParticleSystemCollisionMode mode { get; set; }
            public ParticleSystemCollisionQuality quality { get; set; }
            public float radiusScale { get; set; }
            public bool sendCollisionMessages { get; set; }
            public ParticleSystemCollisionType type { get; set; }
            public float voxelSize { get; set; }
        }

        public partial class ColorBySpeedModule
        {
            public bool enabled { get; set; }
            public MinMaxGradient color { get; set; }
            public Vector2 range { get; set; }
        }

        public partial class ColorOverLifetimeModule
        {
            public bool enabled { get; set; }
            public MinMaxGradient color { get; set; }
        }

        public partial class EmissionModule
        {
            [System.NonSerialized] Burst[] bursts = new Burst[0];
            public bool enabled { get; set; } = true;
            public MinMaxCurve rateOverDistance { get; set; }
            /// <summary>
            /// Starts at a constant of 0, so nothing sets an emission rate until code does, whereas
            /// a ParticleSystem newly added in Unity emits 10 per second.
            /// </summary>
            public MinMaxCurve rateOverTime { get; set; }
            public int burstCount => bursts.Length;
            public int GetBursts(Burst[] target)
            {
                int n = Mathf.Min(target.Length, bursts.Length);
                System.Array.Copy(bursts, target, n);
                return n;
            }
            public void SetBursts(Burst[] source) => bursts = (Burst[])source.Clone();
        }

        public partial class ExternalForcesModule
        {
            public bool enabled { get; set; }
            public float multiplier { get; set; } = 1f;
        }

        public partial class ForceOverLifetimeModule
        {
            public bool enabled { get; set; }
            public bool randomized { get; set; }
            public ParticleSystemSimulationSpace space { get; set; }
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
        }

        public partial class InheritVelocityModule
        {
            public bool enabled { get; set; }
            public MinMaxCurve curve { get; set; }
            public ParticleSystemInheritVelocityMode mode { get; set; }
        }

        public partial class LightsModule
        {
            public bool enabled { get; set; }
            public bool alphaAffectsIntensity { get; set; }
            public MinMaxCurve intensity { get; set; }
            public Light light { get; set; }
            public int maxLights { get; set; }
            public MinMaxCurve range { get; set; }
            public float ratio { get; set; }
            public bool sizeAffectsRange { get; set; }
            public bool useParticleColor { get; set; }
            public bool useRandomDistribution { get; set; }
        }

        public partial class LimitVelocityOverLifetimeModule
        {
            public bool enabled { get; set; }
            public float dampen { get; set; }
            public MinMaxCurve limit { get; set; }
            public MinMaxCurve limitX { get; set; }
            public MinMaxCurve limitY { get; set; }
            public MinMaxCurve limitZ { get; set; }
            public bool separateAxes { get; set; }
            public ParticleSystemSimulationSpace space { get; set; }
        }

        public partial class NoiseModule
        {
            public bool enabled { get; set; }
            public float damping { get; set; }
            public float frequency { get; set; }
            public int octaveCount { get; set; }
            public float octaveScale { get; set; }
            public ParticleSystemNoiseQuality quality { get; set; }
            public MinMaxCurve remap { get; set; }
            public bool remapEnabled { get; set; }
            public MinMaxCurve remapX { get; set; }
            public MinMaxCurve remapY { get; set; }
            public MinMaxCurve remapZ { get; set; }
            public MinMaxCurve scrollSpeed { get; set; }
            public bool separateAxes { get; set; }
            public MinMaxCurve strength { get; set; }
            public MinMaxCurve strengthX { get; set; }
            public MinMaxCurve strengthY { get; set; }
            public MinMaxCurve strengthZ { get; set; }
        }

        public partial class RotationBySpeedModule
        {
            public bool enabled { get; set; }
            public Vector2 range { get; set; }
            public bool separateAxes { get; set; }
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
        }

        public partial class RotationOverLifetimeModule
        {
            public bool enabled { get; set; }
            public bool separateAxes { get; set; }
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
        }

        public partial class ShapeModule
        {
            public bool enabled { get; set; } = true;
            public Vector3 scale { get; set; } = Vector3.one;
            public bool alignToDirection { get; set; }
            public float angle { get; set; }
            public float arc { get; set; }
            public float length { get; set; }
            public Mesh mesh { get; set; }
            public int meshMaterialIndex { get; set; }
            public MeshRenderer meshRenderer { get; set; }
            public ParticleSystemMeshShapeType meshShapeType { get; set; }
            public float normalOffset { get; set; }
            public Vector3 position { get; set; }
            public Vector3 rotation { get; set; }
            public float radius { get; set; } = 1f;
            public float randomDirectionAmount { get; set; }
            /// <summary>
            /// Defaults to Sphere (the enum's 0) with angle 0, while a ParticleSystem newly added
            /// in Unity starts as a Cone with a 25-degree angle.
            /// </summary>
            public ParticleSystemShapeType shapeType { get; set; }
            public SkinnedMeshRenderer skinnedMeshRenderer { get; set; }
            public float sphericalDirectionAmount { get; set; }
            public bool useMeshColors { get; set; }
            public bool useMeshMaterialIndex { get; set; }
        }

        public partial class SizeBySpeedModule
        {
            public bool enabled { get; set; }
            public Vector2 range { get; set; }
            public bool separateAxes { get; set; }
            public MinMaxCurve size { get; set; }
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
        }

        public partial class SizeOverLifetimeModule
        {
            public bool enabled { get; set; }
            public bool separateAxes { get; set; }
            public MinMaxCurve size { get; set; }
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
        }

        public partial class SubEmittersModule
        {
            [System.NonSerialized] readonly List<(ParticleSystem system, ParticleSystemSubEmitterType type, ParticleSystemSubEmitterProperties properties)> emitters =
                new List<(ParticleSystem, ParticleSystemSubEmitterType, ParticleSystemSubEmitterProperties)>();
            public bool enabled { get; set; }
            public int subEmittersCount => emitters.Count;
            public void AddSubEmitter(ParticleSystem subEmitter, ParticleSystemSubEmitterType type, ParticleSystemSubEmitterProperties properties) => emitters.Add((subEmitter, type, properties));
            public void RemoveSubEmitter(int index) => emitters.RemoveAt(index);
            public ParticleSystem GetSubEmitterSystem(int index) => emitters[index].system;
            public ParticleSystemSubEmitterType GetSubEmitterType(int index) => emitters[index].type;
            public ParticleSystemSubEmitterProperties GetSubEmitterProperties(int index) => emitters[index].properties;
        }

        public partial class TextureSheetAnimationModule
        {
            public bool enabled { get; set; }
            public ParticleSystemAnimationType animation { get; set; }
            public int cycleCount { get; set; } = 1;
            public MinMaxCurve frameOverTime { get; set; }
            public int numTilesX { get; set; } = 1;
            public int numTilesY { get; set; } = 1;
            public int rowIndex { get; set; }
            public MinMaxCurve startFrame { get; set; }
            public ParticleSystemAnimationRowMode rowMode { get; set; }
            public UVChannelFlags uvChannelMask { get; set; }
        }

        public partial class TrailModule
        {
            public bool enabled { get; set; }
            public MinMaxGradient colorOverLifetime { get; set; }
            public MinMaxGradient colorOverTrail { get; set; }
            public bool dieWithParticles { get; set; } = true;
            public bool inheritParticleColor { get; set; }
            public MinMaxCurve lifetime { get; set; }
            public float minVertexDistance { get; set; }
            public float ratio { get; set; }
            public bool sizeAffectsLifetime { get; set; }
            public bool sizeAffectsWidth { get; set; }
            public ParticleSystemTrailTextureMode textureMode { get; set; }
            public MinMaxCurve widthOverTrail { get; set; }
            public bool worldSpace { get; set; }
        }

        public partial class TriggerModule
        {
            [System.NonSerialized] readonly List<Component> colliders = new List<Component>();
            public bool enabled { get; set; }
            public ParticleSystemOverlapAction enter { get; set; }
            public ParticleSystemOverlapAction exit { get; set; }
            public ParticleSystemOverlapAction inside { get; set; }
            public ParticleSystemOverlapAction outside { get; set; }
            public float radiusScale { get; set; } = 1f;
            public int colliderCount => colliders.Count;
            public Component GetCollider(int index) => colliders[index];
            public void SetCollider(int index, Component collider)
            {
                while (colliders.Count <= index) colliders.Add(null);
                colliders[index] = collider;
                while (colliders.Count > 0 && colliders[colliders.Count - 1] == null) colliders.RemoveAt(colliders.Count - 1);
            }
        }

        public partial class VelocityOverLifetimeModule
        {
            public bool enabled { get; set; }
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
            public MinMaxCurve orbitalOffsetX { get; set; }
            public MinMaxCurve orbitalOffsetY { get; set; }
            public MinMaxCurve orbitalOffsetZ { get; set; }
            public MinMaxCurve orbitalX { get; set; }
            public MinMaxCurve orbitalY { get; set; }
            public MinMaxCurve orbitalZ { get; set; }
            public MinMaxCurve radial { get; set; }
            public ParticleSystemSimulationSpace space { get; set; }
            public MinMaxCurve speedModifier { get; set; } = 1f;
        }

        public MainModule main { get; } = new MainModule();
        public CollisionModule collision { get; } = new CollisionModule();
        public ColorBySpeedModule colorBySpeed { get; } = new ColorBySpeedModule();
        public ColorOverLifetimeModule colorOverLifetime { get; } = new ColorOverLifetimeModule();
        public EmissionModule emission { get; } = new EmissionModule();
        public ExternalForcesModule externalForces { get; } = new ExternalForcesModule();
        public ForceOverLifetimeModule forceOverLifetime { get; } = new ForceOverLifetimeModule();
        public InheritVelocityModule inheritVelocity { get; } = new InheritVelocityModule();
        public LightsModule lights { get; } = new LightsModule();
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime { get; } = new LimitVelocityOverLifetimeModule();
        public NoiseModule noise { get; } = new NoiseModule();
        public RotationBySpeedModule rotationBySpeed { get; } = new RotationBySpeedModule();
        public RotationOverLifetimeModule rotationOverLifetime { get; } = new RotationOverLifetimeModule();
        public ShapeModule shape { get; } = new ShapeModule();
        public SizeBySpeedModule sizeBySpeed { get; } = new SizeBySpeedModule();
        public SizeOverLifetimeModule sizeOverLifetime { get; } = new SizeOverLifetimeModule();
        public SubEmittersModule subEmitters { get; } = new SubEmittersModule();
        public TextureSheetAnimationModule textureSheetAnimation { get; } = new TextureSheetAnimationModule();
        public TrailModule trails { get; } = new TrailModule();
        public TriggerModule trigger { get; } = new TriggerModule();
        public VelocityOverLifetimeModule velocityOverLifetime { get; } = new VelocityOverLifetimeModule();

        public bool isPlaying => playing;

        /// <summary>
        /// Always marks this system and every one found in its children as playing; Unity's Play
        /// takes an optional withChildren flag that defaults to true.
        /// </summary>
        public void Play()
        {
            foreach (var system in GetComponentsInChildren<ParticleSystem>()) system.playing = true;
        }

        /// <summary>
        /// Here stopBehavior is ignored and both arguments are required. Unity also has Stop() and
        /// Stop(bool), which default to withChildren true and StopEmitting, and with StopEmitting
        /// it keeps live particles until they die.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            playing = false;
            if (withChildren) foreach (var child in GetComponentsInChildren<ParticleSystem>()) child.playing = false;
        }
    }

    public partial class ParticleSystemRenderer : Renderer
    {
        [System.NonSerialized] Mesh[] meshes = new Mesh[0];

        public Material[] materials { get; set; } = new Material[0];
        /// <summary>
        /// Both properties share one array here. In Unity, reading materials gives per-renderer
        /// copies while sharedMaterials gives the shared assets, so edits made through materials
        /// reach other renderers here but not there.
        /// </summary>
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public bool receiveShadows { get; set; }
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; }
        public ParticleSystemRenderSpace alignment { get; set; }
        public float cameraVelocityScale { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float maxParticleSize { get; set; } = 0.5f;
        public Mesh mesh { get; set; }
        public float minParticleSize { get; set; }
        public float normalDirection { get; set; } = 1f;
        public Vector3 pivot { get; set; }
        public ParticleSystemRenderMode renderMode { get; set; }
        public float sortingFudge { get; set; }
        public ParticleSystemSortMode sortMode { get; set; }
        public Material trailMaterial { get; set; }
        public float velocityScale { get; set; }
        public Vector3 flip { get; set; }
        public int meshCount => meshes.Length;

        public int GetMeshes(Mesh[] target)
        {
            int n = Mathf.Min(target.Length, meshes.Length);
            System.Array.Copy(meshes, target, n);
            return n;
        }

        public void SetMeshes(Mesh[] source) => meshes = (Mesh[])source.Clone();
    }
}
