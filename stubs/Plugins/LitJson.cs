// Stand-in for LitJson: the game's files import its namespace (using LitJson;) but call none of its members, so its
// mapper is here with nothing in it.
namespace LitJson
{
    public static class JsonMapper
    {
    }
}
