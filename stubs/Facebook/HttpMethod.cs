// Stand-in for Facebook.HttpMethod of the Facebook SDK.
namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
    }
}
