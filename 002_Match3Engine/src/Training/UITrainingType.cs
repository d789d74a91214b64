/*
 * Builds one tab per AnimalType value and tracks whether each tab looks locked, selected or
 * default. The container creates the tabs and locks those whose type has no training items. A tab
 * click reaches the container through OnChoise, which marks that tab selected, resets the other
 * tabs to default unless they are locked, and refills the linked item list for that type. The
 * three state properties on a tab overwrite one another, so the last one set decides the sprite.
 */
using Training;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Training
{
    public class TrainingType
    {
        public AnimalType animalType;

        public string LocalizedAnimalTypeName => Language.Get($"AnimalArea.{animalType}.Name", "Journal");
        public string UnavailableAnimalTypeName => Language.Get($"AnimalArea.UnavailableName.Name", "Journal");
    }

    public class UITraingTypeContainer : UIContainerWithPool<UITrainingType, TrainingType, string>
    {
        public UITrainingItemContainer itemContainer;

        /// <summary>
        /// Keys tabs by the enum name, so a new TrainingType with the same animalType finds the
        /// existing tab.
        /// </summary>
        protected override string GetKey(TrainingType origin) => origin.animalType.ToString();

        public void OnChoise(AnimalType animalType, UITrainingType trainingType)
        {
            trainingType.SelectedState = true;

            foreach (var keyValuePair in GetAllItems())
            {
                // The chosen tab is skipped by key, so the selected look set above is kept.
                if (keyValuePair.Key != animalType.ToString())
                {
                    var item = keyValuePair.Value;
                    // For a locked tab, DefaultState becomes false, which sets lockedState and
                    // selectedState true while SetDefault does nothing, so the locked sprite and
                    // disabled button stay; unlocked tabs get the default sprite and become
                    // clickable.
                    item.DefaultState = keyValuePair.Value.LockedState ? false : true;
                }
            }

            itemContainer.UpdateContainer(animalType);
        }

        public void UpdateContainer()
        {
            Clear();
            var animalTypes = System.Enum.GetValues(typeof(AnimalType));
            foreach (AnimalType animalType in animalTypes)
            {
                var origin = new TrainingType() {animalType = animalType};

                if (!Contains(origin))
                {
                    Add(origin);
                }

                var item = GetByOrigin(origin);
                item.parentContainer = this;
                // A type with no matching training item gets the locked sprite and a
                // non-interactable button.
                if (MTools.MonoSingleton<TrainingController>.Instance.trainingItems.Find(x => x.animalType == animalType) == null)
                {
                    item.LockedState = true;
                }
            }
        }
    }
    public class UITrainingType : UIObject<TrainingType>
    {
        public UITraingTypeContainer parentContainer;
        public Image panelImage;
        public TMP_Text text;
        public Button button;

        public Sprite lockedSprite;
        public Sprite selectedSprite;
        public Sprite defaultSprite;

        private bool lockedState = false;
        /// <summary>
        /// Each setter stores its value, sets the other two flags to the opposite, and then applies
        /// only its own look, and only when its value is true; for example, SelectedState = true
        /// sets the selected sprite but leaves the button's interactable state unchanged.
        /// </summary>
        public bool LockedState
        {
            get { return this.lockedState; }
            set
            {
                this.lockedState = value;
                this.selectedState = !value;
                this.defaultState = !value;
                this.SetLocked();
            }
        }

        private bool selectedState = false;
        public bool SelectedState
        {
            get { return this.selectedState; }
            set
            {
                this.selectedState = value;
                this.lockedState = !value;
                this.defaultState = !value;
                this.SetSelected();
            }
        }

        private bool defaultState = false;
        public bool DefaultState
        {
            get { return this.defaultState; }
            set
            {
                this.defaultState = value;
                this.lockedState = !value;
                this.selectedState = !value;
                this.SetDefault();
            }
        }

        public void SetLocked()
        {
            if (lockedState)
            {
                panelImage.sprite = lockedSprite;
                button.interactable = false;
            }
        }
        public void SetDefault()
        {
            if (defaultState)
            {
                panelImage.sprite = defaultSprite;
                button.interactable = true;
            }
        }
        public void SetSelected()
        {
            if (selectedState)
            {
                panelImage.sprite = selectedSprite;
            }
        }

        public void OnChoise()
        {
            parentContainer.OnChoise(Origin.animalType, this);
        }

        protected override void OnOriginSet()
        {
            text.text = Origin.LocalizedAnimalTypeName;
        }
    }
}
