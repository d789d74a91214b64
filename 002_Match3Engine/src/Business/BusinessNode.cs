/*
 * Abstract cutscene node holding the data shared by business item assets; each subclass builds its
 * runtime item in GetBuilding.
 */
using Assets.Scripts.Cutscene;

namespace Business
{
    public abstract class BusinessNode : Assets.Scripts.Cutscene.Node
    {
        public string businessName;
        public BusinessItem.State state;
        public abstract BusinessItem GetBuilding();
        public SoftCurrencyType currencyType = SoftCurrencyType.Coins;
    }
}
