/*
 * Holds a public map from names to observer lists; CreateObserver only sets a private delegate to
 * an empty action and never touches the map.
 */
using System.Collections.Generic;

public class BerryObserverSystem
{
    public Dictionary<string, List<IObserver>> observerPairs = new Dictionary<string, List<IObserver>>();

    public void CreateObserver(string name)
    {
        this.actions = () => { };
    }

    public void RegistObserver<T>()
    {
    }

    private delegate void Actions();
    private Actions actions;

}
