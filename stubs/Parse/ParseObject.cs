// Stand-in for the Parse SDK: the game only names the namespace (`using Parse;`) and calls nothing in it.
namespace Parse
{
    public class ParseObject
    {
    }
}
