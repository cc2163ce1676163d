using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Image carousel that snaps the image nearest Center into the middle and highlights the matching
/// button in the small slider.
/// </summary>
public class ScrollRectSnap_Script : MonoBehaviour {

    //gui and array declaration

    public RectTransform panel;
    public Image[] images;
    public RectTransform Center;
    public float[] distance;
    bool dragginig = false;
    private int imageDistance;
    private int minDictanceIndex;
    private float moveTime;
    public GameObject smallSlider;

    //get componets and gameobjects variables
    private float time_Scale;
    private float current_Time;
    private float normalizedValue;


    void Start()
    {
        StartCoroutine("load_image");
        //asign variables 
        time_Scale = .5f;
        current_Time = 0;
        minDictanceIndex = 0;
        moveTime = 0f;
        //initializing slider object
        int imagesNumber = images.Length;
      
        //calculating the distance between the two initial images
        distance = new float[imagesNumber];
        // Needs at least two images. Spacing comes from the first pair and is taken as equal for
        // all. For example, anchored x values of 0 and 400 give 400.
        imageDistance = (int)Mathf.Abs(images[1].GetComponent<RectTransform>().anchoredPosition.x - images[0].GetComponent<RectTransform>().anchoredPosition.x);
    }



    void Update()
    {
        for (int i = 0; i < images.Length; i++)
        {
            //saving all the distance jumps between the center and each object
            distance[i] = Mathf.Abs(Center.transform.position.x - images[i].transform.position.x);
        }

        float minDistance = Mathf.Min(distance);

        //getting the the minimum distance between the current object
        for (int i = 0; i < images.Length; i++)
        {
            // The index carries over from the previous frame, and the comparison is strict, so an
            // equally distant image never replaces the current one.
            if (distance[i] < distance[minDictanceIndex])
            {
                minDictanceIndex = i;
            }
        }
        //set the lerp until the object is in the center if the object is not draggged
        if (!dragginig)
        {
            // The target x is the index times minus the spacing. For example, index 2 with spacing
            // 400 gives -800.
            LerpToImage(minDictanceIndex * -imageDistance);
            // smallSlider must carry ScrollToSnapBT, and its button count must cover every image
            // index.
            smallSlider.GetComponent<ScrollToSnapBT>().High_Light(minDictanceIndex);
        }

    }

    //loading and setting the images from the resources folder
    IEnumerator load_image()
    {
        object[] textures;
        // Textures are assigned in the order LoadAll returns them. The folder must hold at least
        // as many textures as there are images.
        textures = Resources.LoadAll("images/", typeof(Texture2D));
        for (int i = 0; i < images.Length; i++)
        {
            Texture2D new_texture = (Texture2D)textures[i];
            yield return new_texture;
            float PixelsPerUnit = 100.0f;
            SpriteMeshType spriteType = SpriteMeshType.FullRect;
            // A pivot of (0,0) is the bottom-left corner of the sprite.
            images[i].overrideSprite = Sprite.Create(new_texture, new Rect(0, 0, new_texture.width, new_texture.height), new Vector2(0, 0), PixelsPerUnit, 0, spriteType);
        }
    }

    //sets the lerp speed between button objects
    void LerpToImage(int position)
    {
        // Lerp clamps t at 1, and t is moveTime*800, so once moveTime reaches 0.00125 s the panel
        // lands exactly on the target.
        moveTime += Time.deltaTime;

        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, moveTime * 800);
        Vector2 newposition = new Vector2(newX, panel.anchoredPosition.y);
        panel.anchoredPosition = newposition;
    }

    //choose image from the ssmall slider buttons and send it to the lerp function 
    public void chooseImage(int index)
    {
        LerpToImage(index * -imageDistance);
    }

    public void button_Slerp()
    {
        StopCoroutine("LerpObject");
        StartCoroutine("LerpObject");
    }

    IEnumerator LerpObject()
    {
        current_Time = 0;
        while (current_Time <= time_Scale)
        {
            current_Time += Time.deltaTime;
            yield return null;
        }

    }

    //Drag events
    public void startDrag()
    {
        dragginig = true;
    }

    public void endDrag()
    {
        dragginig = false;
        // Resetting moveTime makes the snap restart from a small t after each drag.
        moveTime = 0f;
        button_Slerp();
    }
}
