/// <summary>
/// Holds a parrot progress event. SetData overwrites the time to end, type and progress together.
/// </summary>
public class ParrotProgressData {
    public int timeToEnd;
    public string type;
    public int progress;

    public ParrotProgressData() {
    }

    public void SetData(int timeToEnd, string type, int progress) {
        this.timeToEnd = timeToEnd;
        this.type = type;
        this.progress = progress;
    }
}
