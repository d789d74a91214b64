/// <summary>
/// Holds a parrot show-up event, with isAuto kept as an int.
/// </summary>
public class ParrotShowUpData {
    public int timeToEnd;
    public int isAuto;

    public ParrotShowUpData() {
    }

    public void SetData(int timeToEnd, int isAuto)
    {
        this.timeToEnd = timeToEnd;
        this.isAuto = isAuto;
    }
}
