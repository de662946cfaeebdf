/// <summary>
/// An empty data class with only a parameterless constructor.
/// </summary>
public class SceneEventData
{
    public SceneEventData(){

    }
}
