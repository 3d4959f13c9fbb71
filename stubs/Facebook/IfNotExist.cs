// Stand-in for Facebook.IfNotExist of the Facebook SDK.
namespace Facebook
{
    public enum IfNotExist
    {
        AddNew,
        ReturnNull,
    }
}
