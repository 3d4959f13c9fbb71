// Stand-in for FBResult of the Facebook SDK: the answer of a call (Text, or Error when it failed).
public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }

    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }
}
