/*
 * Runtime instance of an equipped relic. It stores the relic data and the equippedAt value, and on
 * construction it picks the decorator class that matches the relic type. Active forwards to that
 * decorator, which applies any stat modifiers to the hero through the HeroManager singleton.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using Dradaria;

namespace TALNENIX.World
{
    public class RelicActor
    {
        public AdventureModeRelic relicData;
        public int equippedAt;
        /// <summary>
        /// Chosen once in the constructor; it stays null for relic types the switch does not list.
        /// </summary>
        protected BaseRelicActorDecorator _decorator;

        public RelicActor(AdventureModeRelic relicData, int equippedAt)
        {
            this.relicData = relicData;
            this.equippedAt = equippedAt;
            Initialization();
        }

        private void Initialization()
        {
            // Each listed type maps to its own decorator, which receives this actor. A null
            // relicData throws here because type is read directly.
            switch (relicData.type)
            {
                case RelicType.Penny:
                    _decorator = new PennyDecorator(this);
                    break;
                case RelicType.OneGoldCoin:
                    _decorator = new OneGoldCoinDecorator(this);
                    break;
                case RelicType.BronzeKey:
                    _decorator = new BronzeKeyDecorator(this);
                    break;
                case RelicType.SilverKey:
                    _decorator = new SilverKeyDecorator(this);
                    break;
                case RelicType.GoldenKey:
                    _decorator = new GoldenKeyDecorator(this);
                    break;
                case RelicType.RabbitMask:
                    _decorator = new RabbitMaskDecorators(this);
                    break;
                case RelicType.BoarMask:
                    _decorator = new BoarMaskDecorator(this);
                    break;
                case RelicType.OldBones:
                    _decorator = new OldBonesDecorator(this);
                    break;
                case RelicType.Pearl:
                    _decorator = new PearlDecorator(this);
                    break;
                case RelicType.BlackCrystal:
                    _decorator = new BlackCrystalDecorator(this);
                    break;
                case RelicType.Diamond:
                    _decorator = new DiamondDecorator(this);
                    break;
                case RelicType.GoldenFish:
                    _decorator = new GoldenFishDecorator(this);
                    break;
            }
        }

        public void Active()
        {
           // With no decorator this does nothing; each call runs the decorator's Active again.
           _decorator?.Active();
        }
    }
}
