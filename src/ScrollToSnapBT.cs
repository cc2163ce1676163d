using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// A small row of buttons under panel that shows which image the big carousel has centred.
/// </summary>
public class ScrollToSnapBT : MonoBehaviour
{
    //gui and array declaration

    public RectTransform panel;
    public Button[] bttn;
    public RectTransform center;
    public float[] distReposition, distance;
    bool dragging = false;
    int BtnDistance, minButtonNum;
    int old_Index;
    public int StartBtn = 1;

    void Start()
    {

        old_Index = 0;
        //initializing slider object
        bttn = new Button[panel.transform.childCount];
        // Buttons follow panel's child order, and every child needs a Button. The carousel passes
        // its image index straight into High_Light, so child order must match image order.
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            bttn[i] = panel.transform.GetChild(i).gameObject.GetComponent<Button>();
        }
        StartCoroutine("load_image");

        int bttnLength = bttn.Length;
        distance = new float[bttnLength];
        distReposition = new float[bttnLength];

        //calculating the distance between the two initial bttns
        BtnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);

        //set the start position of the small slider
        panel.anchoredPosition = new Vector2((StartBtn - 1) * -BtnDistance, 0);


    }

    //loading and setting the images from the resources folder
    IEnumerator load_image()
    {
        object[] textures;
        // Uses the same texture order as the big carousel, so each button shows the image at its
        // own index.
        textures = Resources.LoadAll("images/", typeof(Texture2D));
        for (int i = 0; i < bttn.Length; i++)
        {
            Texture2D new_texture = (Texture2D)textures[i];
            yield return new_texture;
            float PixelsPerUnit = 100.0f;
            SpriteMeshType spriteType = SpriteMeshType.FullRect;
            bttn[i].GetComponent<Image>().overrideSprite = Sprite.Create(new_texture, new Rect(0, 0, new_texture.width, new_texture.height), new Vector2(0, 0), PixelsPerUnit, 0, spriteType);
        }
    }

    void Update()
    {


        //getting the the minimum distance between the current object and setting that obect as origine
        float minDistance = Mathf.Min(distance);

        for (int i = 0; i < bttn.Length; i++)
        {
            if (minDistance == distance[i])
            {
                minButtonNum = i;
            }
        }



    }

    //set the smooth movement between the button objects
    void LerpToBttn(float position)
    {


        // Each frame covers about 5×deltaTime of the remaining gap, roughly 8% per frame at 60
        // fps.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 5f);
        Vector2 newposition = new Vector2(newX, panel.anchoredPosition.y);
        panel.anchoredPosition = newposition;

    }

    //Drag events
    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
    //highlight the selected button 
    public void High_Light(int index)
    {
        // Each button's first child is its highlight. old_Index starts at 0, so the first call
        // hides button 0's highlight before showing the new one.
        GameObject old_Obj = bttn[old_Index].transform.GetChild(0).gameObject;
        old_Obj.SetActive(false);

        old_Index = index;
        GameObject New_Obj = bttn[old_Index].transform.GetChild(0).gameObject;
        New_Obj.SetActive(true);
        // The highlight is snapped to the button's position and scale.
        New_Obj.transform.position = bttn[old_Index].transform.position;
        New_Obj.transform.localScale = bttn[old_Index].transform.localScale;

    }
}
