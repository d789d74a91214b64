/// <summary>
/// Internal contract for objects whose text can be set and read.
/// </summary>
internal interface IBoard
{
    void SetText(string str);
    string GetText();
}
