/*
 * Drives one pooled particle effect. Awake resolves the pool and effect managers and makes sure a
 * ParticleSystem and its renderer exist. Play places and starts it, ManualUpdate counts elapsed
 * time and calls Stop once the main module's duration is passed, and Stop clears the particles and
 * hands the object to Die. Before reuse, CopyParticlesFrom reshapes the pooled system to look like
 * a template system, one module at a time. Two cached fields, the last template and its renderer,
 * let repeated copies from the same template skip enabled modules, while the override mask written
 * by Play forces chosen modules to be copied anyway. Nothing in this class calls ManualUpdate, so
 * the timeout only fires if it is called repeatedly from outside.
 */
using System;
using TALNENIX.Manager;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    [Serializable]
    public class ParticleVFX : VFXObject
    {
        /// <summary>
        /// The live system that is reconfigured and played. If it is left unassigned, Awake adds
        /// one to this GameObject.
        /// </summary>
        public ParticleSystem particleSystem;
        /// <summary>
        /// Renderer of particleSystem, fetched in Awake when unassigned.
        /// CopyParticleSystemRendererFrom writes every copied renderer setting into it.
        /// </summary>
        public ParticleSystemRenderer particleSystemRenderer;
        /// <summary>
        /// Last template passed to CopyParticlesFrom. Comparing the next template against it
        /// decides whether every enabled module must be copied or only the overridden ones.
        /// </summary>
        private ParticleSystem previousCopiedPS;
        /// <summary>
        /// Renderer of previousCopiedPS, cached so that a renderer copy from an unchanged template
        /// reuses it instead of calling GetComponent again.
        /// </summary>
        private ParticleSystemRenderer previousCopiedPSR;
        /// <summary>
        /// Bit mask of modules that CopyParticlesFrom recopies even when the template is unchanged.
        /// In the shown code only Play writes it.
        /// </summary>
        private ShurikenModuleMask previouslyOverridenModules;
        /// <summary>
        /// Seconds counted by ManualUpdate since the last Play. It is compared with main.duration
        /// to decide when to stop.
        /// </summary>
        private float timeLapsed;

        /// <summary>
        /// Every other method dereferences particleSystem and particleSystemRenderer without a null
        /// check, so both are guaranteed to be set here. The renderer lookup runs after the
        /// possible AddComponent, so it searches the object that now holds the system.
        /// </summary>
        public override void Awake()
        {
            vfxPoolManager = MMSingleton<VFXPoolManager>.Instance;
            vfxManager = MMSingleton<VFXManager>.Instance;
            
            if (!particleSystem)
                particleSystem = gameObject.AddComponent<ParticleSystem>();
            if (!particleSystemRenderer)
                particleSystemRenderer = particleSystem.GetComponent<ParticleSystemRenderer>();
        }

        /// <summary>
        /// Per-frame timeout driven from outside rather than by Unity's Update. Idle instances
        /// still in the pool return at once, so their timer does not run. The duration check comes
        /// before the increment. With a duration of 2 and a steady deltaTime of 0.5, the counter
        /// reads 0, 0.5, 1, 1.5 and 2 on the first five calls, and Stop fires on the sixth, when 2
        /// &lt; 2.5. Only main.duration is checked, so a looping system is also stopped after one
        /// duration.
        /// </summary>
        public override void ManualUpdate()
        {
            if (isAvailableInPool)
                return;

            if (particleSystem.main.duration < timeLapsed)
                Stop();

            // This still runs on the call that stopped the effect. Play resets the counter to zero
            // before the next use.
            timeLapsed += Time.deltaTime;
        }

        /// <summary>
        /// Resets the timer and the override mask, then moves and rotates the transform in world
        /// space and starts playback.
        /// </summary>
        public void Play(Vector3 position, Vector3 eulerAngles)
        {
            timeLapsed = 0f;
            // Storing Main here makes IsOverridden report the main module. The next
            // CopyParticlesFrom therefore recopies the main settings even from the same template.
            previouslyOverridenModules = ShurikenModuleMask.Main;
            transform.position = position;
            transform.eulerAngles = eulerAngles;
            particleSystem.Play();
        }

        public void Stop()
        {
            // With withChildren true and StopEmittingAndClear, emission halts and live particles
            // of this system and its child systems are removed at once, so nothing lingers after
            // Die.
            particleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            Die();
        }
        
        /// <summary>
        /// Makes the pooled system match psSettings module by module. An optional module that is
        /// disabled on the template is disabled here unconditionally, which is cheap and keeps a
        /// module left on by an earlier template from staying on. An enabled module is copied only
        /// when the template differs from the last one or the module is in the override mask;
        /// otherwise the values left by the previous copy are reused. The main module and the
        /// renderer skip the template's enabled check here. psSettings is dereferenced without a
        /// null check.
        /// </summary>
        public void CopyParticlesFrom(ParticleSystem psSettings)
        {
            // To avoid having to always check for overridden properties we check once if the copied PS has changed.
            var differentCopiedPS = previousCopiedPS != psSettings;
            // Stored before any module is copied, so the next call compares against this template.
            previousCopiedPS = psSettings;

            // The main module has no enabled flag, so it is copied on every template change or
            // while Main is overridden, for example after Play.
            if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Main))
                CopyMainModuleFrom(psSettings);

            if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Renderer))
            {
                // To avoid having to always get the PSR we cache it, and only refresh it when the copied PS changes.
                var psr = previousCopiedPSR;
                // A new template needs its own renderer. With the same template, the renderer
                // cached by an earlier call is reused.
                if (differentCopiedPS)
                    psr = psSettings.GetComponent<ParticleSystemRenderer>();
                CopyParticleSystemRendererFrom(psr);
                // Cached after the copy, so the next override-only pass on this template finds it.
                previousCopiedPSR = psr;
            }

            // Unity's module properties return structs that act as handles to the live system. C#
            // will not let code set a field directly on a property's struct result, so each module
            // is held in a local, and writes through that local change the system.
            var collisionModule = psSettings.collision;
            if (collisionModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Collision))
                    CopyCollisionModuleFrom(psSettings);
            }
            else
            {
                // Disabled on the target whenever the template has it off, regardless of overrides
                // or a template change.
                var collision = particleSystem.collision;
                collision.enabled = false;
            }

            var colorBySpeedModule = psSettings.colorBySpeed;
            if (colorBySpeedModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.ColorBySpeed))
                    CopyColorBySpeedModuleFrom(psSettings);
            }
            else
            {
                var colorBySpeed = particleSystem.colorBySpeed;
                colorBySpeed.enabled = false;
            }

            var colorOverLifetimeModule = psSettings.colorOverLifetime;
            if (colorOverLifetimeModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.ColorOverLifetime))
                    CopyColorOverLifetimeModuleFrom(psSettings);
            }
            else
            {
                var colorOverLifetime = particleSystem.colorOverLifetime;
                colorOverLifetime.enabled = false;
            }

            // Turning emission off on the target stops both rate and burst emission from this
            // system when the template has emission off.
            var emissionModule = psSettings.emission;
            if (emissionModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Emission))
                    CopyEmissionModuleFrom(psSettings);
            }
            else
            {
                var emission = particleSystem.emission;
                emission.enabled = false;
            }

            var externalForcesModule = psSettings.externalForces;
            if (externalForcesModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.ExternalForces))
                    CopyExternalForcesModuleFrom(psSettings);
            }
            else
            {
                var externalForces = particleSystem.externalForces;
                externalForces.enabled = false;
            }

            var forceOverLifetimeModule = psSettings.forceOverLifetime;
            if (forceOverLifetimeModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.ForceOverLifetime))
                    CopyForceOverLifetimeModuleFrom(psSettings);
            }
            else
            {
                var forceOverLifetime = particleSystem.forceOverLifetime;
                forceOverLifetime.enabled = false;
            }

            var inheritVelocityModule = psSettings.inheritVelocity;
            if (inheritVelocityModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.InheritVelocity))
                    CopyInheritVelocityModuleFrom(psSettings);
            }
            else
            {
                var inheritVelocity = particleSystem.inheritVelocity;
                inheritVelocity.enabled = false;
            }

            var lightsModule = psSettings.lights;
            if (lightsModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Lights))
                    CopyLightsModuleFrom(psSettings);
            }
            else
            {
                var lights = particleSystem.lights;
                lights.enabled = false;
            }

            var limitVelocityOverLifetimeModule = psSettings.limitVelocityOverLifetime;
            if (limitVelocityOverLifetimeModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.LimitVelocityOverLifetime))
                    CopyLimitVelocityOverLifetimeModuleFrom(psSettings);
            }
            else
            {
                var limitVelocityOverLifetime = particleSystem.limitVelocityOverLifetime;
                limitVelocityOverLifetime.enabled = false;
            }

            var noiseModule = psSettings.noise;
            if (noiseModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Noise))
                    CopyNoiseModuleFrom(psSettings);
            }
            else
            {
                var noise = particleSystem.noise;
                noise.enabled = false;
            }

            var rotationBySpeedModule = psSettings.rotationBySpeed;
            if (rotationBySpeedModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.RotationBySpeed))
                    CopyRotationBySpeedModuleFrom(psSettings);
            }
            else
            {
                var rotationBySpeed = particleSystem.rotationBySpeed;
                rotationBySpeed.enabled = false;
            }

            var rotationOverLifetimeModule = psSettings.rotationOverLifetime;
            if (rotationOverLifetimeModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.RotationOverLifetime))
                    CopyRotationOverLifetimeModuleFrom(psSettings);
            }
            else
            {
                var rotationOverLifetime = particleSystem.rotationOverLifetime;
                rotationOverLifetime.enabled = false;
            }

            var shapeModule = psSettings.shape;
            if (shapeModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Shape))
                    CopyShapeModuleFrom(psSettings);
            }
            else
            {
                var shape = particleSystem.shape;
                shape.enabled = false;
            }

            var sizeBySpeedModule = psSettings.sizeBySpeed;
            if (sizeBySpeedModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.SizeBySpeed))
                    CopySizeBySpeedModuleFrom(psSettings);
            }
            else
            {
                var sizeBySpeed = particleSystem.sizeBySpeed;
                sizeBySpeed.enabled = false;
            }

            var sizeOverLifetimeModule = psSettings.sizeOverLifetime;
            if (sizeOverLifetimeModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.SizeOverLifetime))
                    CopySizeOverLifetimeModuleFrom(psSettings);
            }
            else
            {
                var sizeOverLifetime = particleSystem.sizeOverLifetime;
                sizeOverLifetime.enabled = false;
            }

            // Rebuilding this list removes and re-adds every entry, and only a template change
            // triggers it; the override mask is never consulted for this module.
            var subEmittersModule = psSettings.subEmitters;
            if (subEmittersModule.enabled)
            {
                if (differentCopiedPS) // Also copy if not overriden, since these SubEmitter's are ALWAYS controlled by vfx.
                    CopySubEmittersModuleFrom(psSettings);
            }
            else
            {
                var subEmitters = particleSystem.subEmitters;
                subEmitters.enabled = false;
            }

            var textureSheetAnimationModule = psSettings.textureSheetAnimation;
            if (textureSheetAnimationModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.TextureSheetAnimation))
                    CopyTextureSheetAnimationModuleFrom(psSettings);
            }
            else
            {
                var textureSheetAnimation = particleSystem.textureSheetAnimation;
                textureSheetAnimation.enabled = false;
            }

            var trailModule = psSettings.trails;
            if (trailModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Trail))
                    CopyTrailModuleFrom(psSettings);
            }
            else
            {
                var trails = particleSystem.trails;
                trails.enabled = false;
            }

            var triggerModule = psSettings.trigger;
            if (triggerModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.Trigger))
                    CopyTriggerModuleFrom(psSettings);
            }
            else
            {
                var trigger = particleSystem.trigger;
                trigger.enabled = false;
            }

            var velocityOverLifetimeModule = psSettings.velocityOverLifetime;
            if (velocityOverLifetimeModule.enabled)
            {
                if (differentCopiedPS || IsOverridden(ShurikenModuleMask.VelocityOverLifetime))
                    CopyVelocityOverLifetimeModuleFrom(psSettings);
            }
            else
            {
                var velocityOverLifetime = particleSystem.velocityOverLifetime;
                velocityOverLifetime.enabled = false;
            }
        }

        /// <summary>
        /// True when the stored mask shares at least one bit with the given flag, so after Play
        /// IsOverridden(Main) is true. Which other modules also match depends on the flag values of
        /// ShurikenModuleMask.
        /// </summary>
        private bool IsOverridden(ShurikenModuleMask particleModule)
        {
            return (previouslyOverridenModules & particleModule) > 0;
        }

        /// <summary>
        /// Copies duration, looping, simulation and start-value settings. The duration copied here
        /// is what ManualUpdate compares against, so the template decides when the effect times
        /// out. Per-axis start rotation and size are copied alongside the uniform values, so
        /// whichever mode startRotation3D and startSize3D select has its data.
        /// </summary>
        private void CopyMainModuleFrom(ParticleSystem ps)
        {
            var newMain = particleSystem.main;
            var psMain = ps.main;
            newMain.customSimulationSpace = psMain.customSimulationSpace;
            newMain.duration = psMain.duration;
            newMain.gravityModifier = psMain.gravityModifier;
            newMain.loop = psMain.loop;
            newMain.maxParticles = psMain.maxParticles;
            newMain.playOnAwake = psMain.playOnAwake;
            newMain.prewarm = psMain.prewarm;
            newMain.flipRotation = psMain.flipRotation;
            newMain.scalingMode = psMain.scalingMode;
            newMain.simulationSpace = psMain.simulationSpace;
            newMain.simulationSpeed = psMain.simulationSpeed;
            newMain.startColor = psMain.startColor;
            newMain.startDelay = psMain.startDelay;
            newMain.startLifetime = psMain.startLifetime;
            newMain.startRotation = psMain.startRotation;
            newMain.startRotation3D = psMain.startRotation3D;
            newMain.startRotationX = psMain.startRotationX;
            newMain.startRotationY = psMain.startRotationY;
            newMain.startRotationZ = psMain.startRotationZ;
            newMain.startSize = psMain.startSize;
            newMain.startSize3D = psMain.startSize3D;
            newMain.startSizeX = psMain.startSizeX;
            newMain.startSizeY = psMain.startSizeY;
            newMain.startSizeZ = psMain.startSizeZ;
            newMain.startSpeed = psMain.startSpeed;
        }

        /// <summary>
        /// Turns the module on before copying. CopyParticlesFrom calls this only when the
        /// template's collision is enabled, and the target may have been disabled for an earlier
        /// template. Every Copy*ModuleFrom below follows the same pattern.
        /// </summary>
        private void CopyCollisionModuleFrom(ParticleSystem ps)
        {
            var newCollision = particleSystem.collision;
            var psCollision = ps.collision;
            newCollision.enabled = true;
            newCollision.bounce = psCollision.bounce;
            newCollision.collidesWith = psCollision.collidesWith;
            newCollision.dampen = psCollision.dampen;
            newCollision.enableDynamicColliders = psCollision.enableDynamicColliders;
            newCollision.lifetimeLoss = psCollision.lifetimeLoss;
            newCollision.maxCollisionShapes = psCollision.maxCollisionShapes;
            newCollision.maxKillSpeed = psCollision.maxKillSpeed;
            newCollision.minKillSpeed = psCollision.minKillSpeed;
            newCollision.mode = psCollision.mode;
            newCollision.quality = psCollision.quality;
            newCollision.radiusScale = psCollision.radiusScale;
            newCollision.sendCollisionMessages = psCollision.sendCollisionMessages;
            newCollision.type = psCollision.type;
            newCollision.voxelSize = psCollision.voxelSize;
        }

        /// <summary>
        /// Copies the speed-to-color gradient and the speed range it maps over.
        /// </summary>
        private void CopyColorBySpeedModuleFrom(ParticleSystem ps)
        {
            var newColorBySpeed = particleSystem.colorBySpeed;
            var psColorBySpeed = ps.colorBySpeed;
            newColorBySpeed.enabled = true;
            newColorBySpeed.color = psColorBySpeed.color;
            newColorBySpeed.range = psColorBySpeed.range;
        }

        /// <summary>
        /// Only the color gradient is copied for this module.
        /// </summary>
        private void CopyColorOverLifetimeModuleFrom(ParticleSystem ps)
        {
            var newColorOverLifetime = particleSystem.colorOverLifetime;
            var psColorOverLifetime = ps.colorOverLifetime;
            newColorOverLifetime.enabled = true;
            newColorOverLifetime.color = psColorOverLifetime.color;
        }

        /// <summary>
        /// Copies both emission rates, then replaces the burst list with the template's.
        /// </summary>
        private void CopyEmissionModuleFrom(ParticleSystem ps)
        {
            var newEmission = particleSystem.emission;
            var psEmission = ps.emission;
            newEmission.enabled = true;
            newEmission.rateOverDistance = psEmission.rateOverDistance;
            newEmission.rateOverTime = psEmission.rateOverTime;
            // GetBursts fills an array sized to burstCount. A template with 3 bursts, for example,
            // yields a 3-element array that SetBursts installs in place of whatever the target
            // had.
            if (psEmission.burstCount > 0)
            {
                var bursts = new ParticleSystem.Burst[psEmission.burstCount];
                psEmission.GetBursts(bursts);
                newEmission.SetBursts(bursts);
            }
            else
            {
                // When the template has no bursts but the target still holds some from an earlier
                // template, they are replaced by one burst at time 0 that emits 0 particles. The
                // target then reports burstCount 1 but emits nothing from bursts.
                if (newEmission.burstCount > 0)
                    newEmission.SetBursts(new[] { new ParticleSystem.Burst(0f, 0) });
            }
        }

        /// <summary>
        /// Only the multiplier is copied for external forces.
        /// </summary>
        private void CopyExternalForcesModuleFrom(ParticleSystem ps)
        {
            var newExternalForces = particleSystem.externalForces;
            var psExternalForces = ps.externalForces;
            newExternalForces.enabled = true;
            newExternalForces.multiplier = psExternalForces.multiplier;
        }

        /// <summary>
        /// Copies the per-axis force curves with their space and the randomized flag.
        /// </summary>
        private void CopyForceOverLifetimeModuleFrom(ParticleSystem ps)
        {
            var newForceOverLifetime = particleSystem.forceOverLifetime;
            var psForceOverLifetime = ps.forceOverLifetime;
            newForceOverLifetime.enabled = true;
            newForceOverLifetime.randomized = psForceOverLifetime.randomized;
            newForceOverLifetime.space = psForceOverLifetime.space;
            newForceOverLifetime.x = psForceOverLifetime.x;
            newForceOverLifetime.y = psForceOverLifetime.y;
            newForceOverLifetime.z = psForceOverLifetime.z;
        }

        /// <summary>
        /// Copies the inherit-velocity curve and its mode.
        /// </summary>
        private void CopyInheritVelocityModuleFrom(ParticleSystem ps)
        {
            var newInheritVelocity = particleSystem.inheritVelocity;
            var psInheritVelocity = ps.inheritVelocity;
            newInheritVelocity.enabled = true;
            newInheritVelocity.curve = psInheritVelocity.curve;
            newInheritVelocity.mode = psInheritVelocity.mode;
        }

        /// <summary>
        /// Copies light spawning settings. The target module is given the same Light reference the
        /// template uses.
        /// </summary>
        private void CopyLightsModuleFrom(ParticleSystem ps)
        {
            var newLights = particleSystem.lights;
            var psLights = ps.lights;
            newLights.enabled = true;
            newLights.alphaAffectsIntensity = psLights.alphaAffectsIntensity;
            newLights.intensity = psLights.intensity;
            newLights.light = psLights.light;
            newLights.maxLights = psLights.maxLights;
            newLights.range = psLights.range;
            newLights.ratio = psLights.ratio;
            newLights.sizeAffectsRange = psLights.sizeAffectsRange;
            newLights.useParticleColor = psLights.useParticleColor;
            newLights.useRandomDistribution = psLights.useRandomDistribution;
        }

        /// <summary>
        /// Copies both the single limit curve and the per-axis limits, plus dampen and space;
        /// separateAxes decides which form applies.
        /// </summary>
        private void CopyLimitVelocityOverLifetimeModuleFrom(ParticleSystem ps)
        {
            var newLimitVelocityOverLifetime = particleSystem.limitVelocityOverLifetime;
            var psLelocityOverLifetime = ps.limitVelocityOverLifetime;
            newLimitVelocityOverLifetime.enabled = true;
            newLimitVelocityOverLifetime.dampen = psLelocityOverLifetime.dampen;
            newLimitVelocityOverLifetime.limit = psLelocityOverLifetime.limit;
            newLimitVelocityOverLifetime.limitX = psLelocityOverLifetime.limitX;
            newLimitVelocityOverLifetime.limitY = psLelocityOverLifetime.limitY;
            newLimitVelocityOverLifetime.limitZ = psLelocityOverLifetime.limitZ;
            newLimitVelocityOverLifetime.separateAxes = psLelocityOverLifetime.separateAxes;
            newLimitVelocityOverLifetime.space = psLelocityOverLifetime.space;
        }

        /// <summary>
        /// Copies every noise setting, including the remap and per-axis strength curves that apply
        /// when remapEnabled or separateAxes is set.
        /// </summary>
        private void CopyNoiseModuleFrom(ParticleSystem ps)
        {
            var newNoise = particleSystem.noise;
            var psNoise = ps.noise;
            newNoise.enabled = true;
            newNoise.damping = psNoise.damping;
            newNoise.frequency = psNoise.frequency;
            newNoise.octaveCount = psNoise.octaveCount;
            newNoise.octaveScale = psNoise.octaveScale;
            newNoise.quality = psNoise.quality;
            newNoise.remap = psNoise.remap;
            newNoise.remapEnabled = psNoise.remapEnabled;
            newNoise.remapX = psNoise.remapX;
            newNoise.remapY = psNoise.remapY;
            newNoise.remapZ = psNoise.remapZ;
            newNoise.scrollSpeed = psNoise.scrollSpeed;
            newNoise.separateAxes = psNoise.separateAxes;
            newNoise.strength = psNoise.strength;
            newNoise.strengthX = psNoise.strengthX;
            newNoise.strengthY = psNoise.strengthY;
            newNoise.strengthZ = psNoise.strengthZ;
        }

        /// <summary>
        /// Copies the speed-to-rotation curves and the speed range they map over.
        /// </summary>
        private void CopyRotationBySpeedModuleFrom(ParticleSystem ps)
        {
            var newRotationBySpeed = particleSystem.rotationBySpeed;
            var psRotationBySpeed = ps.rotationBySpeed;
            newRotationBySpeed.enabled = true;
            newRotationBySpeed.range = psRotationBySpeed.range;
            newRotationBySpeed.separateAxes = psRotationBySpeed.separateAxes;
            newRotationBySpeed.x = psRotationBySpeed.x;
            newRotationBySpeed.y = psRotationBySpeed.y;
            newRotationBySpeed.z = psRotationBySpeed.z;
        }

        /// <summary>
        /// Copies the per-axis angular velocity curves and the separateAxes flag that selects
        /// between them.
        /// </summary>
        private void CopyRotationOverLifetimeModuleFrom(ParticleSystem ps)
        {
            var newRotationOverLifetime = particleSystem.rotationOverLifetime;
            var psRotationOverLifetime = ps.rotationOverLifetime;
            newRotationOverLifetime.enabled = true;
            newRotationOverLifetime.separateAxes = psRotationOverLifetime.separateAxes;
            newRotationOverLifetime.x = psRotationOverLifetime.x;
            newRotationOverLifetime.y = psRotationOverLifetime.y;
            newRotationOverLifetime.z = psRotationOverLifetime.z;
        }

        /// <summary>
        /// Copies the emitter shape, its placement and any mesh or renderer sources. Mesh and
        /// renderer references are shared with the template rather than duplicated.
        /// </summary>
        private void CopyShapeModuleFrom(ParticleSystem ps)
        {
            var newShape = particleSystem.shape;
            var psShape = ps.shape;
            newShape.enabled = true;
            newShape.scale = psShape.scale;
            newShape.alignToDirection = psShape.alignToDirection;
            newShape.angle = psShape.angle;
            newShape.arc = psShape.arc;
            newShape.length = psShape.length;
            newShape.mesh = psShape.mesh;
            newShape.meshMaterialIndex = psShape.meshMaterialIndex;
            newShape.meshRenderer = psShape.meshRenderer;
            newShape.scale = psShape.scale;
            newShape.meshShapeType = psShape.meshShapeType;
            newShape.normalOffset = psShape.normalOffset;
            newShape.position = psShape.position;
            newShape.rotation = psShape.rotation;
            newShape.radius = psShape.radius;
            newShape.randomDirectionAmount = psShape.randomDirectionAmount;
            newShape.shapeType = psShape.shapeType;
            newShape.skinnedMeshRenderer = psShape.skinnedMeshRenderer;
            newShape.sphericalDirectionAmount = psShape.sphericalDirectionAmount;
            newShape.useMeshColors = psShape.useMeshColors;
            newShape.useMeshMaterialIndex = psShape.useMeshMaterialIndex;
        }

        /// <summary>
        /// Copies the uniform and per-axis size curves and the speed range they map over.
        /// </summary>
        private void CopySizeBySpeedModuleFrom(ParticleSystem ps)
        {
            var newSizeBySpeed = particleSystem.sizeBySpeed;
            var psSizeBySpeed = ps.sizeBySpeed;
            newSizeBySpeed.enabled = true;
            newSizeBySpeed.range = psSizeBySpeed.range;
            newSizeBySpeed.separateAxes = psSizeBySpeed.separateAxes;
            newSizeBySpeed.size = psSizeBySpeed.size;
            newSizeBySpeed.x = psSizeBySpeed.x;
            newSizeBySpeed.y = psSizeBySpeed.y;
            newSizeBySpeed.z = psSizeBySpeed.z;
        }

        /// <summary>
        /// Copies the uniform and per-axis size-over-lifetime curves.
        /// </summary>
        private void CopySizeOverLifetimeModuleFrom(ParticleSystem ps)
        {
            var newSizeOverLifetime = particleSystem.sizeOverLifetime;
            var psSizeOverLifetime = ps.sizeOverLifetime;
            newSizeOverLifetime.enabled = true;
            newSizeOverLifetime.separateAxes = psSizeOverLifetime.separateAxes;
            newSizeOverLifetime.size = psSizeOverLifetime.size;
            newSizeOverLifetime.x = psSizeOverLifetime.x;
            newSizeOverLifetime.y = psSizeOverLifetime.y;
            newSizeOverLifetime.z = psSizeOverLifetime.z;
        }

        /// <summary>
        /// Clears the target's sub-emitter list, then re-adds each template entry with its type and
        /// properties, so the two lists match in count and order.
        /// </summary>
        private void CopySubEmittersModuleFrom(ParticleSystem ps)
        {
            var newSubEmitters = particleSystem.subEmitters;
            var originalSubEmitters = ps.subEmitters;
            newSubEmitters.enabled = true;
            if (newSubEmitters.subEmittersCount > 0)
            {
                // The count is captured first because subEmittersCount shrinks with each removal.
                // Index 0 is always removed because the remaining entries shift down. With 3
                // entries, removing index 0 three times empties the list, whereas removing index i
                // would skip entries.
                var count = newSubEmitters.subEmittersCount;
                for (var i = 0; i < count; i++)
                    newSubEmitters.RemoveSubEmitter(0);
            }

            if (originalSubEmitters.subEmittersCount > 0)
            {
                var count = originalSubEmitters.subEmittersCount;
                // The template's own sub-emitter systems are added by reference, so the target
                // triggers those same objects.
                for (var i = 0; i < count; i++)
                    newSubEmitters.AddSubEmitter(originalSubEmitters.GetSubEmitterSystem(i),
                        originalSubEmitters.GetSubEmitterType(i), originalSubEmitters.GetSubEmitterProperties(i));
            }
        }

        /// <summary>
        /// Copies the grid size, the frame curves, and the row and UV channel settings.
        /// </summary>
        private void CopyTextureSheetAnimationModuleFrom(ParticleSystem ps)
        {
            var newTextureSheetAnimation = particleSystem.textureSheetAnimation;
            var psTextureSheetAnimation = ps.textureSheetAnimation;
            newTextureSheetAnimation.enabled = true;
            newTextureSheetAnimation.animation = psTextureSheetAnimation.animation;
            newTextureSheetAnimation.cycleCount = psTextureSheetAnimation.cycleCount;
            newTextureSheetAnimation.frameOverTime = psTextureSheetAnimation.frameOverTime;
            newTextureSheetAnimation.numTilesX = psTextureSheetAnimation.numTilesX;
            newTextureSheetAnimation.numTilesY = psTextureSheetAnimation.numTilesY;
            newTextureSheetAnimation.rowIndex = psTextureSheetAnimation.rowIndex;
            newTextureSheetAnimation.startFrame = psTextureSheetAnimation.startFrame;
            newTextureSheetAnimation.rowMode = psTextureSheetAnimation.rowMode;
            newTextureSheetAnimation.uvChannelMask = psTextureSheetAnimation.uvChannelMask;
        }

        /// <summary>
        /// Copies trail lifetime, width, color and texture settings.
        /// </summary>
        private void CopyTrailModuleFrom(ParticleSystem ps)
        {
            var newTrail = particleSystem.trails;
            var psTrail = ps.trails;
            newTrail.enabled = true;
            newTrail.colorOverLifetime = psTrail.colorOverLifetime;
            newTrail.colorOverTrail = psTrail.colorOverTrail;
            newTrail.dieWithParticles = psTrail.dieWithParticles;
            newTrail.inheritParticleColor = psTrail.inheritParticleColor;
            newTrail.lifetime = psTrail.lifetime;
            newTrail.minVertexDistance = psTrail.minVertexDistance;
            newTrail.ratio = psTrail.ratio;
            newTrail.sizeAffectsLifetime = psTrail.sizeAffectsLifetime;
            newTrail.sizeAffectsWidth = psTrail.sizeAffectsWidth;
            newTrail.textureMode = psTrail.textureMode;
            newTrail.widthOverTrail = psTrail.widthOverTrail;
            newTrail.worldSpace = psTrail.worldSpace;
        }

        /// <summary>
        /// Copies the four event actions and the radius scale, then the collider list.
        /// </summary>
        private void CopyTriggerModuleFrom(ParticleSystem ps)
        {
            var newTrigger = particleSystem.trigger;
            var psTrigger = ps.trigger;
            newTrigger.enabled = true;
            newTrigger.enter = psTrigger.enter;
            newTrigger.exit = psTrigger.exit;
            newTrigger.inside = psTrigger.inside;
            newTrigger.outside = psTrigger.outside;
            newTrigger.radiusScale = psTrigger.radiusScale;
            // First writes null into each of the target's current slots, then fills slots from 0
            // with the template's colliders. For example, a target with 4 slots has all 4 nulled,
            // and a template with 2 colliders then fills slots 0 and 1.
            if (newTrigger.colliderCount > 0)
            {
                var count = newTrigger.colliderCount;
                for (var i = 0; i < count; i++)
                    newTrigger.SetCollider(i, null);
            }

            if (psTrigger.colliderCount > 0)
            {
                var count = psTrigger.colliderCount;
                for (var i = 0; i < count; i++)
                    newTrigger.SetCollider(i, psTrigger.GetCollider(i));
            }
        }

        /// <summary>
        /// Copies the linear, orbital and radial velocity curves with their space and speed
        /// modifier.
        /// </summary>
        private void CopyVelocityOverLifetimeModuleFrom(ParticleSystem ps)
        {
            var newVelocityOverLifetime = particleSystem.velocityOverLifetime;
            var psVelocityOverLifetime = ps.velocityOverLifetime;
            newVelocityOverLifetime.enabled = true;
            newVelocityOverLifetime.x = psVelocityOverLifetime.x;
            newVelocityOverLifetime.y = psVelocityOverLifetime.y;
            newVelocityOverLifetime.z = psVelocityOverLifetime.z;
            newVelocityOverLifetime.orbitalOffsetX = psVelocityOverLifetime.orbitalOffsetX;
            newVelocityOverLifetime.orbitalOffsetY = psVelocityOverLifetime.orbitalOffsetY;
            newVelocityOverLifetime.orbitalOffsetZ = psVelocityOverLifetime.orbitalOffsetZ;
            newVelocityOverLifetime.orbitalX = psVelocityOverLifetime.orbitalX;
            newVelocityOverLifetime.orbitalY = psVelocityOverLifetime.orbitalY;
            newVelocityOverLifetime.orbitalZ = psVelocityOverLifetime.orbitalZ;
            newVelocityOverLifetime.radial = psVelocityOverLifetime.radial;
            newVelocityOverLifetime.space = psVelocityOverLifetime.space;
            newVelocityOverLifetime.speedModifier = psVelocityOverLifetime.speedModifier;
        }

        /// <summary>
        /// A disabled template renderer disables the target and returns early. The target's other
        /// renderer settings keep their old values until an enabled renderer is copied again.
        /// </summary>
        private void CopyParticleSystemRendererFrom(ParticleSystemRenderer psr)
        {
            if (!psr.enabled)
            {
                particleSystemRenderer.enabled = false;
                return;
            }

            particleSystemRenderer.enabled = true;
            particleSystemRenderer.sortingOrder = psr.sortingOrder;
            particleSystemRenderer.sortingLayerID = psr.sortingLayerID;
            particleSystemRenderer.sortingLayerName = psr.sortingLayerName;
            // Reads sharedMaterials because reading materials on the template would create
            // material instances on it.
            particleSystemRenderer.materials = psr.sharedMaterials;
            particleSystemRenderer.receiveShadows = psr.receiveShadows;
            particleSystemRenderer.motionVectorGenerationMode = psr.motionVectorGenerationMode;
            particleSystemRenderer.lightmapIndex = psr.lightmapIndex;
            particleSystemRenderer.lightmapScaleOffset = psr.lightmapScaleOffset;
            particleSystemRenderer.alignment = psr.alignment;
            particleSystemRenderer.cameraVelocityScale = psr.cameraVelocityScale;
            particleSystemRenderer.lengthScale = psr.lengthScale;
            particleSystemRenderer.maxParticleSize = psr.maxParticleSize;
            particleSystemRenderer.mesh = psr.mesh;
            particleSystemRenderer.minParticleSize = psr.minParticleSize;
            particleSystemRenderer.normalDirection = psr.normalDirection;
            particleSystemRenderer.pivot = psr.pivot;
            particleSystemRenderer.renderMode = psr.renderMode;
            particleSystemRenderer.sortingFudge = psr.sortingFudge;
            particleSystemRenderer.sortMode = psr.sortMode;
            particleSystemRenderer.trailMaterial = psr.trailMaterial;
            particleSystemRenderer.velocityScale = psr.velocityScale;
            particleSystemRenderer.flip = psr.flip;

            // Meshes are replaced only when the template lists any; a template with none leaves
            // the target's mesh list unchanged. GetMeshes fills an array sized to meshCount.
            if (psr.meshCount > 0)
            {
                var meshes = new Mesh[psr.meshCount];
                psr.GetMeshes(meshes);
                particleSystemRenderer.SetMeshes(meshes);
            }
        }
    }
}
