using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Business
{
    /// <summary>
    /// The income button over a business building, at its incomeBtnOffset: shown while the
    /// building's item is ready, showing the item's cloud info; a tap is the item's cloud action.
    /// </summary>
    public class BusinessIncomeButton : MonoBehaviour
    {
        public BusinessBuilding building;
        public Button incomeButton;
        public TMP_Text infoText;

        private void Update()
        {
            // The item is linked once the building is built.
            bool ready = building.item != null && building.item.Ready();
            incomeButton.gameObject.SetActive(ready);
            if (ready)
            {
                incomeButton.transform.position = building.transform.position + building.incomeBtnOffset;
                infoText.text = building.item.GetCloudInfo();
            }
        }

        public void OnIncomeButtonClick()
        {
            building.item.CloudAction();
        }
    }
}
