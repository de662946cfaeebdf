/*
 * Describes the layout of one message: its name, a map from each parameter name to a type name,
 * and, for List parameters, the element type name. A parameter or a generic put a second time
 * under the same name is ignored. A generic is recorded only for a parameter that was already
 * added, so PutParameter must come first.
 */
using System.Collections.Generic;
using System.Linq;

public class MessageCacheType
{
    private Dictionary<string, string> parameters = new Dictionary<string, string>();
    private Dictionary<string, string> genericsMap = new Dictionary<string, string>();
    public string messageName;

    public void PutGenerics(string parameter, string generics)
    {
        if (HasParameter(parameter))
        {
            if (!genericsMap.ContainsKey(parameter))
            {
                genericsMap.Add(parameter, generics);
            }
        }
    }

    /// <summary>
    /// Throws MessageParserException when no element type was recorded for the parameter.
    /// </summary>
    public string GetGenerice(string parameter)
    {
        string dtype;
        if (genericsMap.ContainsKey(parameter))
        {
            dtype = genericsMap[parameter];
        }
        else
        {
            throw new MessageParserException("无法找到参数" + parameter + "的集合泛型！");
        }

        return dtype;
    }

    public void PutParameter(string name, string type)
    {
        if (!HasParameter(name))
        {
            this.parameters.Add(name, type);
        }
    }

    public bool HasParameter(string name)
    {
        return parameters.ContainsKey(name);
    }
    /// <summary>
    /// An unknown name throws KeyNotFoundException, which is why MessageStruct checks that the
    /// parameter exists before calling this.
    /// </summary>
    public bool HasType(string name, string type)
    {
        return parameters[name] == type;
    }

    public string GetParameterType(string name)
    {
        return parameters[name];

    }

    /// <summary>
    /// Returns a new list of the parameter names; this order decides the order of fields on the
    /// wire.
    /// </summary>
    public List<string> GetParameterNames()
    {
        return parameters.Keys.ToList();
    }
}
