/*
 * Builds the training screen: a list of animals, each with training tasks, read from the training
 * controller's settings. Init rebuilds the animal data sorted by sorting index, with availability
 * (everything is available in test mode) and completion worked out, then fills pooled buttons.
 * Picking an animal runs a command that is also added to the journal window's tab command list.
 * Picking a task plays its training action, or plays its cut scene once its progress goal is
 * reached. Each button pool hides all entries first, then reactivates or instantiates one button
 * per item.
 */
using System.Collections.Generic;
using Training;
using UnityEngine;
using UnityEngine.UI;

public class UITrainingContainer : MonoBehaviour
{
    public GameObject animalListPanel;
    public GameObject selectedAnimalPanel;
    public GameObject animalBtnTemplate;
    public GameObject animalTaskBtnTemplate;
    public RectTransform animalBtnsParent;
    public RectTransform taskBtnsParent;
    public UILayoutControl layoutControl;
    public UILayoutControl taskLayoutControl;

    [SerializeField]
    private List<GameObject> _animalBtnsPool;
    [SerializeField]
    private List<GameObject> _anaimalTaskBtnsPool;

    [SerializeField]
    private List<Animal> _animals;

    [SerializeField]
    private bool _hasUncompletedAnimals;
    public bool HasUncompletedAnimals
    {
        get
        {
            return _hasUncompletedAnimals;
        }
    }

    void Start()
    {

    }

    public void Init()
    {
        // Without a training controller, the earlier data and buttons stay as they are.
        if (!TrainingController.HasInstance)
        {
            return;
        }
        Initialize();
        InitAnimals();
    }

    private void Initialize()
    {
        var settings = TrainingController.Instance.settings;
        _animals = new List<Animal>();
        _hasUncompletedAnimals = false;
        var animalSettings = settings.trainings;
        // animalSettings is the same list as settings.trainings, so this in-place sort also sets
        // the order of the loop below.
        animalSettings.Sort((animal1, animal2) => animal1.SortingOrderIndex.CompareTo(animal2.SortingOrderIndex));
        foreach (var animalSetting in settings.trainings)
        {
            var animal = new Animal();
            animal.AnimalName = animalSetting.animalName;
            if (TrainingController.Instance.testModeEnabled)
            {
                animal.available = true;
            }
            else
            {
                animal.available = animalSetting.currentStatus == TrainingStatus.unlocked;
            }
            animal.IconSprite = animalSetting.icon;
            animal.tasks = new List<Animal.Task>();
            animal.sortingIndex = animalSetting.SortingOrderIndex;
            foreach (var traning in animalSetting.tasks)
            {
                var task = new Animal.Task();
                if (TrainingController.Instance.testModeEnabled)
                {
                    task.available = true;
                }
                else
                {
                    task.available = traning.currentStatus == TrainingStatus.unlocked;
                }
                task.icon = traning.icon;



                // Task progress comes from the training item's upgrade: progress is the goal and
                // currentProgress is the count reached.
                task.goalTasksComplete = traning.upgrade.upgrade.progress;
                task.currentTasksComplete = traning.upgrade.upgrade.currentProgress;
                task.trainingItem = traning;
                task.sortingIndex = traning.SortingOrderIndex;


                animal.tasks.Add(task);
            }

            // An animal with no tasks counts as complete, since the check returns true for an
            // empty list.
            animal.isComplete = IsAnimalTasksComplete(animal.tasks);
            // The flag is cleared at the start of each build and OR-ed per animal, so it reflects
            // the animals found by the latest Init.
            _hasUncompletedAnimals |= animal.available && !animal.isComplete;

            animal.tasks.Sort((task1, task2) => task1.sortingIndex.CompareTo(task2.sortingIndex));
            _animals.Add(animal);
        }
    }

    /// <summary>
    /// Complete only when every task's current count reaches its goal, e.g. 3 of 3 passes but 2 of
    /// 3 fails.
    /// </summary>
    private bool IsAnimalTasksComplete(List<Animal.Task> animalTasksToCheck)
    {
        foreach (var task in animalTasksToCheck)
        {
            if (task.currentTasksComplete < task.goalTasksComplete)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Every pooled button is hidden first. Then each animal takes the first inactive one, or a new
    /// one is instantiated and added to the pool. Buttons left over from a longer earlier list stay
    /// hidden.
    /// </summary>
    private void InitAnimals()
    {
        if (_animalBtnsPool == null)
        {
            _animalBtnsPool = new List<GameObject>();
        }
        foreach (var obj in _animalBtnsPool)
        {
            obj.SetActive(false);
        }

        foreach (var animal in _animals)
        {
            GameObject animalBtn = null;
            foreach (var anBtn in _animalBtnsPool)
            {
                if (!anBtn.activeSelf)
                {
                    animalBtn = anBtn;
                    break;
                }
            }

            if (animalBtn == null)
            {
                animalBtn = Instantiate(animalBtnTemplate, animalBtnsParent, false);
                _animalBtnsPool.Add(animalBtn);
            }

            animalBtn.SetActive(true);
            animal.element = animalBtn.GetComponent<UIAnimalSchoolElement>();
            animal.element.Init(animal);
            Button btn = animalBtn.GetComponent<Button>();
            // Clearing listeners keeps a reused button from also opening the animal it showed
            // before.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => OpenAnimalTasksPanel(animal));
        }
    }

    /// <summary>
    /// Same pooling as InitAnimals, applied to the given animal's tasks.
    /// </summary>
    public void InitAnimalTasks(Animal animal)
    {
        if (_anaimalTaskBtnsPool == null)
        {
            _anaimalTaskBtnsPool = new List<GameObject>();
        }
        foreach (var obj in _anaimalTaskBtnsPool)
        {
            obj.SetActive(false);
        }

        foreach (var task in animal.tasks)
        {
            GameObject taskBtn = null;
            foreach (var tBtn in _anaimalTaskBtnsPool)
            {
                if (!tBtn.activeSelf)
                {
                    taskBtn = tBtn;
                    break;
                }
            }

            if (taskBtn == null)
            {
                taskBtn = Instantiate(animalTaskBtnTemplate, taskBtnsParent, false);
                _anaimalTaskBtnsPool.Add(taskBtn);
            }

            taskBtn.SetActive(true);
            task.element = taskBtn.GetComponent<UIAnimalSchoolTaskElement>();
            task.element.Init(task);
            Button btn = taskBtn.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => TaskOnClick(task));
        }
    }

    public void OpenAnimalsPanel()
    {
        animalListPanel.SetActive(true);
        selectedAnimalPanel.SetActive(false);
        // Kill with complete set to true finishes any running tween on the tasks panel before Init
        // rebuilds the list.
        DG.Tweening.DOTween.Kill(selectedAnimalPanel, true);
        Init();
    }

    public void OpenAnimalTasksPanel(Animal animal)
    {
        var openSelectedAnimalCommand = new CommandOpenTrainingAnimal(this, animal);
        // The command is stored in the journal window's static list before it runs.
        UIQuestJournalWindow.TabsCommandList.Add(openSelectedAnimalCommand);
        openSelectedAnimalCommand.Execute();

        taskLayoutControl.MoveTaskContent(true, -1);
    }

    public void OpenFirstAnimalTasksPanel()
    {
        if (_animals != null && _animals.Count > 0 && _animals[0] != null)
        {
            OpenAnimalTasksPanel(_animals[0]);
        }
    }

    /// <summary>
    /// Tasks below their goal play the training action. Finished tasks set the share analytics
    /// trigger to "user", play the cut scene and close all windows.
    /// </summary>
    public void TaskOnClick(Animal.Task task)
    {
        if (task.currentTasksComplete < task.goalTasksComplete)
        {
            task.trainingItem.PlayAction();
        }
        else
        {
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.shareAnalyticsData.trigBy = "user";
            task.trainingItem.PlayCutSceneAction();
            MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
        }
    }

    public RectTransform GetFirstAnimalElement()
    {
        // Returns null if the first child isn't a RectTransform.
        return animalBtnsParent.GetChild(0) as RectTransform;
    }

    public RectTransform GetFirstTaskElement()
    {
        return taskLayoutControl.transform.GetChild(0) as RectTransform;
    }

    /// <summary>
    /// Display data for one animal, built by Initialize; element is set when a button is bound to
    /// it.
    /// </summary>
    [System.Serializable]
    public class Animal
    {
        public string AnimalName;
        public Sprite IconSprite;
        public bool available;
        public bool isComplete;
        public List<Task> tasks;

        public UIAnimalSchoolElement element;
        public int sortingIndex = 0;

        /// <summary>
        /// goalTasksComplete and currentTasksComplete decide both whether the task is complete and
        /// what clicking it does.
        /// </summary>
        [System.Serializable]
        public class Task
        {
            public bool available;
            public Sprite icon;
            public int goalTasksComplete;
            public int currentTasksComplete;
            public UIAnimalSchoolTaskElement element;
            public TrainingItem trainingItem;
            public int sortingIndex = 0;
        }
    }

}
