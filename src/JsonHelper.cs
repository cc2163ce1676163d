using UnityEngine;
using System;

//converting json array to a unity json array
public class JsonHelper
{

    public static T[] getJsonArray<T>(string json)
    {
        // JsonUtility cannot parse a top-level array, so the array is wrapped in an object. For
        // example, [1,2] becomes { "array": [1,2]}.
        string newJson = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
