// Stand-in for Facebook.IFacebook of the Facebook SDK: the platform part a loader hands to FB. Nothing
// calls through it here, FB itself is the local sign-in service.
namespace Facebook
{
    public interface IFacebook
    {
    }
}
