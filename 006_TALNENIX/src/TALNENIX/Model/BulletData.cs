/*
 * Bullet configuration split into per-concern sections, each with Clone and most with an operator
 * + that merges an override into a base. BulletSO is the editor asset, and RuntimeBulletData
 * clones every section from it, so merges change the copies rather than the asset's sections.
 * Timed BulletActionData entries carry a BulletDataForAction whose apply flags pick which sections
 * ApplyBulletValue merges. Except for BulletLaserData, the + operators write into and return their
 * left operand instead of building a new object, so += changes that existing instance in place.
 */
using System;
using System.Collections.Generic;
using Dradaria.Extensions;
using UnityEngine;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.World;
using Welnoria;
using Welnoria.Attributes;
using MoreMountains.TopDownEngine;

namespace TALNENIX.Model {
  /// <summary>
  /// Override set for one action; each apply flag decides whether ApplyBulletValue merges the
  /// matching section.
  /// </summary>
  [Serializable]
  public class BulletDataForAction {
    public bool applyBehavior;
    public BulletBehaviorData behavior;
    public bool applyCluster;
    public BulletClusterData cluster;
    public bool applyExplosion;
    public BulletExplosionData explosion;
    public bool applyGamePlay;
    public BulletPlayData gameplay;
    public bool applyMovement;
    public BulletMovementData movement;
    public bool applyLaser;
    public BulletLaserData laser;
    public bool applyReflect;
    public BulletReflectData reflect;
    public float lifeTime = -1f;
  }

  [Serializable]
  public class BulletActionData {
    public float activationTime;
    public bool preserveRotation = true;
    public int nextActionID = -1;
    public BulletDataForAction bulletValue;

    /// <summary>
    /// Shallow copy: the clone shares the same bulletValue object.
    /// </summary>
    public BulletActionData Clone() {
      return new BulletActionData() {
        activationTime = this.activationTime,
        preserveRotation = this.preserveRotation,
        nextActionID = this.nextActionID,
        bulletValue = this.bulletValue,
      };
    }
  }

  [Serializable]
  public class  BulletOriginSet {
    public BulletSO bullet;
    public int originID = -1;
  }

  [Serializable]
  public class BulletBehaviorData {
    public int rebounds;
    public float reboundSpread;
    public float reboundSpeedDelta = 1f;
    public int ricochet;
    public int pierce;
    public bool applyPhysics;
    /// <summary>
    /// Each count or spread from b wins only when positive, e.g. a.pierce 2 with b.pierce 0 stays
    /// 2; applyPhysics always takes b's value, and reboundSpeedDelta is left as in a.
    /// </summary>
    public  static BulletBehaviorData operator+(BulletBehaviorData a, BulletBehaviorData b) {
      a.rebounds = b.rebounds > 0? b.rebounds : a.rebounds;
      a.reboundSpread = b.reboundSpread > 0? b.reboundSpread : a.reboundSpread;
      a.ricochet = b.ricochet > 0? b.ricochet : a.ricochet;
      a.pierce = b.pierce > 0? b.pierce : a.pierce;
      a.applyPhysics = b.applyPhysics;
      return a;
    }
    
    /// <summary>
    /// Copies every field, including reboundSpeedDelta, which the + operator does not change.
    /// </summary>
    public BulletBehaviorData Clone() {
      return new BulletBehaviorData() {
        rebounds = this.rebounds,
        reboundSpread = this.reboundSpread,
        reboundSpeedDelta = this.reboundSpeedDelta,
        ricochet = this.ricochet,
        pierce = this.pierce,
        applyPhysics = this.applyPhysics,
      };
    }
  }

  [Serializable]
  public class BulletClusterData {
    public BulletSO bullet;
    public int bulletCount;
    public float distanceFromCenter;
    public float angleBetween;
    public float angleShift;
    public float spread;
    public float autoTime;
    /// <summary>
    /// Copies every field from b unconditionally, zeros included, e.g. b.bulletCount 0 sets the
    /// count to 0, so the merged cluster is b's setup held in a's instance.
    /// </summary>
    public  static BulletClusterData operator+(BulletClusterData a, BulletClusterData b) {
      a.bullet = b.bullet;
      a.bulletCount = b.bulletCount;
      a.distanceFromCenter = b.distanceFromCenter;
      a.angleBetween = b.angleBetween;
      a.angleShift = b.angleShift;
      a.spread = b.spread;
      a.autoTime = b.autoTime;
      return a;
    }
    
    public BulletClusterData Clone() {
      return new BulletClusterData() {
        bullet = this.bullet,
        bulletCount = this.bulletCount,
        distanceFromCenter = this.distanceFromCenter,
        angleBetween = this.angleBetween,
        angleShift = this.angleShift,
        spread = this.spread,
        autoTime = this.autoTime,
      };
    }
  }

  /// <summary>
  /// Has no + operator, so ApplyBulletValue leaves this section as cloned from the asset.
  /// </summary>
  [Serializable]
  public class BulletEnemySpawnData {
    public EnemyData enemyData;
    public int count;
    
    public int limit = 5;
    public BulletEnemySpawnData Clone() {
      return new BulletEnemySpawnData() {
        enemyData = this.enemyData,
        count = this.count,
        limit = this.limit,
      };
    }
  }

  [Serializable]
  public class BulletExplosionData {
    public float explosionRange;
    /// <summary>
    /// b's range replaces a's only when positive; zero or negative keeps a's.
    /// </summary>
    public static BulletExplosionData operator+(BulletExplosionData a, BulletExplosionData b) {
      a.explosionRange = b.explosionRange <= 0? a.explosionRange : b.explosionRange;
      return a;
    }
    
    public BulletExplosionData Clone() {
      return new BulletExplosionData() {
        explosionRange = this.explosionRange,
      };
    }
  }

  [Serializable]
  public class BulletLaserData {
    public float laserDamageInterval = 0.25f;
    
    public float laserSpeed = 5f;
    public AudioClip onFiringSFX;
    public BulletLaserData Clone() {
      return new BulletLaserData() {
        laserDamageInterval = this.laserDamageInterval,
        laserSpeed = this.laserSpeed,
        onFiringSFX = this.onFiringSFX,
      };
    }
    
    /// <summary>
    /// Returns a new object and adds the numbers: intervals 0.25 and 0.25 give 0.5, and speeds 5
    /// and 5 give 10; b's sound wins unless it is null.
    /// </summary>
    public static BulletLaserData operator+(BulletLaserData a, BulletLaserData b) {
      return new BulletLaserData() {
        laserDamageInterval = a.laserDamageInterval + b.laserDamageInterval,
        laserSpeed = a.laserSpeed + b.laserSpeed,
        onFiringSFX = b.onFiringSFX ?? a.onFiringSFX
      };
    }
  }

  [Serializable]
  public class BulletMovementData {
    public float speed;
    public float speedRandomness;
    public float speedAcceleration;

    public float angularSpeed;
    public float angularSpeedAcceleration;

    public float scale = 1f;
    public float scaleAcceleration;

    public float rotation;
    public float rotationRandomness;

    public bool spriteRandomRotation;
    public bool preserveSpriteRotation;

    public bool isHoming;
    public float homingAngularSpeed;
    public float homingSearchAngle;
    
    /// <summary>
    /// Speed and angular values from b win when nonzero; scale only when b.scale is at least 1, so
    /// b.scale 0.5 keeps a's scale. scaleAcceleration, rotation, rotationRandomness and
    /// speedRandomness end as b's values, the last because its unconditional assignment comes after
    /// the conditional one. Sprite and homing fields are untouched.
    /// </summary>
    public static BulletMovementData operator +(BulletMovementData a, BulletMovementData b){
      a.speed = b.speed != 0? b.speed : a.speed;
      a.speedRandomness = b.speedRandomness != 0? b.speedRandomness : a.speedRandomness;
      a.speedAcceleration = b.speedAcceleration != 0? b.speedAcceleration : a.speedAcceleration;
      a.angularSpeed = b.angularSpeed != 0? b.angularSpeed : a.angularSpeed;
      a.angularSpeedAcceleration = b.angularSpeedAcceleration != 0? b.angularSpeedAcceleration : a.angularSpeedAcceleration;
      a.scale = b.scale >= 1? b.scale : a.scale;
      a.scaleAcceleration = b.scaleAcceleration;
      a.rotation = b.rotation;
      a.rotationRandomness = b.rotationRandomness;
      a.speedRandomness = b.speedRandomness;
      return a;
    }
    
    /// <summary>
    /// Copies all fields, including the sprite and homing settings that the + operator leaves
    /// unchanged.
    /// </summary>
    public BulletMovementData Clone() {
      return new BulletMovementData() {
        speed = this.speed,
        speedRandomness = this.speedRandomness,
        speedAcceleration = this.speedAcceleration,
        angularSpeed = this.angularSpeed,
        angularSpeedAcceleration = this.angularSpeedAcceleration,
        scale = this.scale,
        scaleAcceleration = this.scaleAcceleration,
        rotation = this.rotation,
        rotationRandomness = this.rotationRandomness,
        spriteRandomRotation = this.spriteRandomRotation,
        preserveSpriteRotation = this.preserveSpriteRotation,
        isHoming = this.isHoming,
        homingAngularSpeed = this.homingAngularSpeed,
        homingSearchAngle = this.homingSearchAngle,
      };
    }
  }

  [Serializable]
  public class BulletPlayData {
    public Damage damage;
    public int amountOfRepeats = 3;
    public float invincibilityDuration;
    public DamageOnTouch.DamageDirections damageDirectionStyle;
    public bool damageOverTime;
    public DamageOnTouch.KnockbackStyles knockbackStyle;
    public DamageOnTouch.KnockbackDirections knockbackDirectionStyles;
    public Vector2 knockbackForce;
    /// <summary>
    /// damage comes from b unless null, invincibilityDuration only when b's is positive, and every
    /// other field is taken from b as is.
    /// </summary>
    public static BulletPlayData operator +(BulletPlayData a, BulletPlayData b) {
      a.damage = b.damage ?? a.damage;
      a.invincibilityDuration = b.invincibilityDuration > 0? b.invincibilityDuration : a.invincibilityDuration;
      a.damageDirectionStyle = b.damageDirectionStyle;
      a.damageOverTime = b.damageOverTime;
      a.amountOfRepeats = b.amountOfRepeats;
      a.knockbackStyle = b.knockbackStyle;
      a.knockbackDirectionStyles = b.knockbackDirectionStyles;
      a.knockbackForce = b.knockbackForce;
      return a;
    }
    
    /// <summary>
    /// The clone shares the same Damage object with the source.
    /// </summary>
    public BulletPlayData Clone() {
      return new BulletPlayData() {
        damage = this.damage,
        invincibilityDuration = this.invincibilityDuration,
        damageDirectionStyle = this.damageDirectionStyle,
        damageOverTime = this.damageOverTime,
        amountOfRepeats = this.amountOfRepeats,
        knockbackStyle = this.knockbackStyle,
        knockbackDirectionStyles = this.knockbackDirectionStyles,
        knockbackForce = this.knockbackForce,
      };
    }
  }

  [Serializable]
  public class BulletReflectData {
    public bool canReflect;
    public float reflectChance;
    public float reflectSpread = 10;
    
    /// <summary>
    /// reflectChance always comes from b and spread only when positive; canReflect is not changed
    /// by a merge.
    /// </summary>
    public static BulletReflectData operator +(BulletReflectData a, BulletReflectData b) {
      a.reflectChance = b.reflectChance;
      if(b.reflectSpread > 0) {
        a.reflectSpread = b.reflectSpread;
      }
      return a;
    }
    
    public BulletReflectData Clone() {
      // canReflect is copied, so clones keep the source's setting.
      return new BulletReflectData() {
        canReflect = this.canReflect,
        reflectChance = this.reflectChance,
        reflectSpread = this.reflectSpread,
      };
    }
  }

  public class BulletSO : ScriptableObject {
    public float timeToLive;
    public Bullet bulletPrefab;
    public BulletBehaviorData behavior;
    public BulletClusterData cluster;
    public BulletEnemySpawnData enemySpawn;
    public BulletExplosionData explosion;
    public BulletPlayData gameplay;
    public BulletLaserData laser;
    public BulletMovementData movement;
    public BulletReflectData reflect;
    
    /// <summary>
    /// Timed actions, each cloned into RuntimeBulletData.actions in array order.
    /// </summary>
    public BulletActionData[] actions;

    /// <summary>
    /// Unity calls this in the editor on load and on inspector edits; it raises
    /// invincibilityDuration to at least Constant.Battle.MIN_INVINCIBILITY_DURATION, leaves larger
    /// values alone, and skips when gameplay is null.
    /// </summary>
    private void OnValidate() {
      ValidateGamePlayData();
    }
    
    private void ValidateGamePlayData() {
      if(gameplay != null) {
        gameplay.invincibilityDuration = Mathf.Max(TALNENIX.Common.Constant.Battle.MIN_INVINCIBILITY_DURATION, gameplay.invincibilityDuration);
      }
    }
  }
  
  [Serializable]
  public class RuntimeBulletData {
      public float timeToLive;
      public BulletBehaviorData behavior = new();
      public BulletClusterData cluster = new();
      public BulletEnemySpawnData enemySpawn = new();
      public BulletExplosionData explosion = new();
      public BulletPlayData gameplay = new();
      public BulletLaserData laser = new();
      public BulletMovementData movement = new();
      public BulletReflectData reflect = new();
      public List<BulletActionData> actions = new();
      
      /// <summary>
      /// Starts every section as a fresh default object, so ApplyBulletValue has something to merge
      /// into.
      /// </summary>
      public RuntimeBulletData() {
        timeToLive = 0;
        behavior = new BulletBehaviorData();
        cluster = new BulletClusterData();
        enemySpawn = new BulletEnemySpawnData();
        explosion = new BulletExplosionData();
        gameplay = new BulletPlayData();
        laser = new BulletLaserData();
        movement = new BulletMovementData();
        reflect = new BulletReflectData();
        actions = new List<BulletActionData>();
      }
      
      /// <summary>
      /// Chains to the default constructor, then replaces each section with a clone of the asset's,
      /// so later merges do not alter the asset's sections; every section and the actions array
      /// must be non-null on the asset. Actions are appended in order and still share their
      /// bulletValue with the asset.
      /// </summary>
      public RuntimeBulletData(BulletSO bulletData) : this() {
        timeToLive = bulletData.timeToLive;
        behavior = bulletData.behavior.Clone();
        cluster = bulletData.cluster.Clone();
        enemySpawn = bulletData.enemySpawn.Clone();
        explosion = bulletData.explosion.Clone();
        gameplay = bulletData.gameplay.Clone();
        laser = bulletData.laser.Clone();
        movement = bulletData.movement.Clone();
        reflect = bulletData.reflect.Clone();
        foreach(var e in bulletData.actions) {
          actions.Add(e.Clone());
        }
      }
      
      /// <summary>
      /// Merges each flagged section in a fixed order; since most + operators mutate the left side,
      /// these sections change in place, while laser gets a new object. The override in value is
      /// only read, but reference fields such as cluster.bullet or gameplay.damage become shared
      /// with it.
      /// </summary>
      public void ApplyBulletValue(BulletDataForAction value) {
        if(value.applyBehavior) {
          behavior += value.behavior;
        }
        if(value.applyGamePlay) {
          gameplay += value.gameplay;
        }
        if(value.applyCluster) {
          cluster += value.cluster;
        }
        if(value.applyMovement) {
          movement += value.movement;
        }
        if(value.applyLaser) {
          laser += value.laser;
        }
        if(value.applyExplosion) {
          explosion += value.explosion;
        }
        if(value.applyReflect) {
          reflect += value.reflect;
        }
      }
  }
}
