/// <summary>
/// Marks quest elements as poolable, with no behaviour of its own.
/// </summary>
public class UIQuestAnimalElement : UIQuestElement, IPoolableObject
{
}
