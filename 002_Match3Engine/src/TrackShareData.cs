/// <summary>
/// Plain share event with type, screen source and trigger, all unset.
/// </summary>
public class TrackShareData
{
	public string type;
	public string screenSource;
	public string triggeredBy;
	public TrackShareData(){}
}
