/*
 * Steps a shared image through a sprite list with the Right and left buttons, stopping at either
 * end. The index is static, so it outlives this object and can be read through getspot, and Start
 * shows the sprite at that index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class select : MonoBehaviour
{

    public Image imageselection;
    public List<Sprite> list = new List<Sprite>();
    static int spot = 0;


    public static int getspot()
    {
        return spot;
    }

    public void Right()
    {
        if (spot < list.Count - 1)
        {
            spot += 1;
            imageselection.sprite = list[spot];
        }
    }
    public void left()
    {
        if (spot > 0)
        {
            spot -= 1;
            imageselection.sprite = list[spot];
        }
    }

    // Use this for initialization
    void Start()
    {
        imageselection.sprite = list[spot];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
