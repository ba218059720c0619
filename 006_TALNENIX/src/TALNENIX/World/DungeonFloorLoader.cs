/*
 * Sets the floor renderer's sprite, using the given sprite or, when that is null, the sprite for
 * the current chapter.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    public class DungeonFloorLoader : MMSingleton<DungeonFloorLoader>
    {
        public SpriteRenderer target;
        public Sprite[] floorSprites;
        public int chapter = 1;

        public virtual void SetFloorSprite(Sprite sprite)
        {
            if(sprite != null)
                target.sprite = sprite;
            else
            {
                // Chapter is 1-based: chapter 1 picks floorSprites[0].
                target.sprite = floorSprites[chapter - 1];
            }
        }
    }
}
