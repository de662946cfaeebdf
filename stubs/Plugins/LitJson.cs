// Stand-in for LitJson (JSON for .NET): the scripts name its namespace (using LitJson;) and call nothing from it.
namespace LitJson
{
    /// <summary>LitJson's entry point; none of its members is called.</summary>
    public static class JsonMapper
    {
    }
}
