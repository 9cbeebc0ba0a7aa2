/// <summary>
/// A clipboard.
/// </summary>
public interface IBoard
{
    void SetText(string str);
    string GetText();
}
