/// <summary>
/// Journal command that opens one animal's training tasks over the training tab; Undo goes back
/// to the animal list.
/// </summary>
public class CommandOpenTrainingAnimal : ICommand
{
    private UITrainingContainer _trainingContainer;

    private UITrainingContainer.Animal _animal;

    private bool _locked;

    public CommandOpenTrainingAnimal(UITrainingContainer trainingContainer, UITrainingContainer.Animal animal)
    {
        _trainingContainer = trainingContainer;
        _animal = animal;
    }

    public string ID
    {
        get { return "OpenTrainingAnimal"; }
    }

    public void Execute()
    {
        _trainingContainer.animalListPanel.SetActive(false);
        _trainingContainer.selectedAnimalPanel.SetActive(true);
        _trainingContainer.InitAnimalTasks(_animal);
    }

    public void Undo()
    {
        _trainingContainer.OpenAnimalsPanel();
    }

    public void Lock()
    {
        _locked = true;
    }

    public void Unlock()
    {
        _locked = false;
    }

    public bool IsLocked()
    {
        return _locked;
    }
}
