using UnityEngine;
using UnityEngine.Events;

namespace Business
{
    public abstract class BusinessItem
    {
        public enum State
        {
            Locked,
            Available,
            AvailableFree,
            Built,
            Gift
        }

        //display name
        public string name;   
        //template
        public GameObject businessBuildingPrefab;
        //instantiated building on the scene
        public BusinessBuilding businessBuilding;   
        //level of item
        public int level;   
        //store menu icon of the building
        public Sprite storeIcon;   
        //state of item
        public State state;    
        //soft currency to buy
        public SoftCurrencyType currencyType;   
        //unity event to call method after processing buy
        public UnityAction onBuyProgress;   
        //unity event to call method after processing upgrade
        public UnityAction onLevelProgress;    
        //unity event to call method on play click
        public UnityAction onPlay;  
        //unity event to call method on Upgrade click
        public UnityAction onUpgrade;

        //если true, то информация отображается в облачке
        private bool m_activeCloud;

        /// <summary>
        /// True when the building can pay out or act now; each subclass sets its own rule (timer
        /// elapsed, daily count not used up).
        /// </summary>
        public abstract bool Ready();

        public abstract string GetCloudInfo();

        /// <summary>
        /// Virtual so subclasses can react when the cloud flag changes; the base only stores it.
        /// </summary>
        public virtual bool activeCloud
        {
            get
            {
                return m_activeCloud;
            }
            set
            {
                m_activeCloud = value;
            }
        }

        public virtual void Action()
        {
            
        }

        public virtual void CloudAction()
        {
            
        }

        public virtual void OnBuildAction()
        {
            
        }

        public void InitPrefab()
        {            
            // Loads the prefab by the display name, so the name must match the asset name inside
            // the bundle.
            businessBuildingPrefab = AssetBundlesLoader.Instance.GetResourceAsset<GameObject>("commonresources", "Business/BusinessPrefabs", name, "prefab", true);
        }

        /// <summary>
        /// Only a bought item (Built, AvailableFree or Gift) can be built; a Locked or Available
        /// item returns false and keeps its state.
        /// </summary>
        public bool Build()
        {
            if (IsBought())
            {
                state = State.Built;
                // Runs after the state is set to Built, so overrides that call Ready() already see
                // the item as built.
                OnBuildAction();                

                return true;
            }

            return false;
        }

        public void Remove()
        {
            // Goes back to AvailableFree rather than Available, so the item still counts as bought
            // and can be rebuilt without paying again.
            state = State.AvailableFree;
            // Удалить префаб здания с поля
            if (businessBuilding.buildingObject != null)
            {
                GameObject.Destroy(businessBuilding.buildingObject.gameObject);
            }
        }

        public void Upgrade()
        {

        }

        public void Unlock()
        {
            state = State.Available;
        }

        /// <summary>
        /// Built, AvailableFree and Gift count as owned; Locked and Available do not.
        /// </summary>
        public bool IsBought()
        {
            if (state == State.Built || state == State.AvailableFree || state == State.Gift)
            {
                return true;
            }

            return false;
        }
    }
}
