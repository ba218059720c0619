/*
 * A ScriptableObject holding a weapon's cooldown, attack values, bullet spawn origins and shot
 * sequences, together with generator parameters used to build those lists. GenerateOrigins clears
 * spawnOrigins and rebuilds it in a circle, square or line layout, placing count origins a
 * stepDistance apart around a center offset. GenerateSequences replaces the sequences array with
 * entries built from sequenceGenerationData.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using TALNENIX.Model;
using Unity.Serialization;
using UnityEngine;

public class WeaponData : ScriptableObject
{
    public string id;
    public float cooldown;

    [Min(0)]
    public float attackBaseValue;

    public List<BulletSpawnOrigin> spawnOrigins;

    public int shotsCount;

    public RequestWeaponShotSequence[] sequences;
    
    [Min(0)]
    public float attackWeight = 1;
    
    /// <summary>
    /// Number of origins the Build methods create; it defaults to 1.
    /// </summary>
    [DontSerialize] public int count = 1;
    
    [DontSerialize] public SpawnOriginGeneratingType type;
    [DontSerialize] public float distanceFromCenter;
    [DontSerialize] public float stepDistance;
    [DontSerialize] public float globalShift;
    

    [DontSerialize] public WeaponSequenceGeneration sequenceGenerationData;

    private void GenerateOrigins()
    {
        // Clearing first makes a regeneration replace the old origins, since the Build methods
        // only append.
        spawnOrigins.Clear();
        BuildOrigins();
    }

    private void GenerateSequences()
    {
        var sequenceGenerationData = this.sequenceGenerationData;
        List<RequestWeaponShotSequence> sequences = new List<RequestWeaponShotSequence>();
        // Each sequence holds one bullet origin and copies its spread and activation time from the
        // generation data.
        for (int i = 0; i < sequenceGenerationData.sequenceCount; i++)
        {
            sequences.Add(new RequestWeaponShotSequence()
            {
                bulletOriginColletion = new BulletOriginSet[]
                {
                    new BulletOriginSet
                    {
                        // An incremental origin ID numbers the sequences 0, 1, 2, and so on;
                        // otherwise every sequence uses the fixed originID.
                        bullet = sequenceGenerationData.bullet,
                        originID = sequenceGenerationData.isIncrementalOriginID ? i : sequenceGenerationData.originID
                    }
                },
                spread = sequenceGenerationData.spread,
                activationTime = sequenceGenerationData.activationTime
            });
        }

        this.sequences = sequences.ToArray();
    }

    protected void BuildOrigins()
    {
        
        // Any other type builds nothing, which leaves spawnOrigins empty after GenerateOrigins.
        switch (this.type)
        {
            case SpawnOriginGeneratingType.Circle:
                BuildCircle();
                break;
            case SpawnOriginGeneratingType.Square:
                BuildSquare();
                break;
            case SpawnOriginGeneratingType.Line:
                BuildLine();
                break;
        }
    }

    protected void BuildCircle()
    {
        // A distance of zero or less is replaced by 1, and that value is written back to the
        // field.
        this.distanceFromCenter = this.distanceFromCenter <= 0 ? 1f : this.distanceFromCenter;
        
        // Angles in degrees, centered on globalShift. Example: count 3, stepDistance 30 and shift
        // 0 start at -30 and give -30, 0 and 30.
        var baseBegin = (count-1)*stepDistance*-.5f + globalShift;
        var baseEnd = stepDistance;
        // The loop's local count is copied from the field.
        for (int i = 0, count = this.count; i < count; i++)
        {
            var origin = new BulletSpawnOrigin()
            {
                position = Vector2.right.MMRotate(baseBegin+baseEnd*i)*distanceFromCenter,
                rotation = 0f,
                isBulletDirectionWeaponToOrigin = true
            };
            this.spawnOrigins.Add(origin);
        }
    }

    protected void BuildSquare()
    {
        this.distanceFromCenter = this.distanceFromCenter <= 0 ? 1f : this.distanceFromCenter;
        
        var baseBegin = (count-1)*stepDistance*-.5f + globalShift;
        var baseEnd = stepDistance;
        for (int i = 0, count = this.count; i < count; i++)
        {
            // The same centered angles as in BuildCircle, converted with Deg2Rad before the sine
            // and cosine.
            var deg = Mathf.Deg2Rad*(baseBegin+baseEnd*i);
            var dx = Mathf.Cos(deg);
            var dy = Mathf.Sin(deg);
            // Scales the unit direction by sqrt(min(dx², dy²) + 1). Example: 0° gives a scale of 1
            // and the point (1, 0)·distance; 45° gives about 1.225 and about (0.866,
            // 0.866)·distance.
            var l = Mathf.Sqrt(Mathf.Min(dx*dx, dy*dy)+1);
            var origin = new BulletSpawnOrigin()
            {
                position = new Vector2(dx,dy)*(l*distanceFromCenter),
                rotation = 0f,
                isBulletDirectionWeaponToOrigin = true
            };
            this.spawnOrigins.Add(origin);
        }
    }

    protected void BuildLine()
    {
        this.distanceFromCenter = this.distanceFromCenter <= 0 ? 1f : this.distanceFromCenter;
        
        // Offsets are centered on zero along y, with globalShift applied afterwards as a rotation
        // of each point. Example: count 3 and step 0.5 give y values of -0.5, 0 and 0.5 at x =
        // distanceFromCenter.
        var baseBegin = -((count-1)*stepDistance)*.5f;
        var baseEnd = stepDistance;
        for (int i = 0, count = this.count; i < count; i++)
        {
            var origin = new BulletSpawnOrigin()
            {
                position = new Vector2(distanceFromCenter, baseBegin+baseEnd*i).MMRotate(globalShift),
                rotation = 0f
            };
            // These origins leave isBulletDirectionWeaponToOrigin at its default, unlike the
            // circle and square layouts.
            this.spawnOrigins.Add(origin);
        }
    }
}
