using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component whose Start and Update do nothing.
/// </summary>
public class Video_Voice : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
