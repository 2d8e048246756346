using UnityEngine;

public class ToggleLight : MonoBehaviour
{
    public GameObject Spot1ight;
    public bool        onOff;

    void Start()
    {
    }

    void Update()
    {
        // Applied every frame, so setting onOff in the Inspector also shows.
        if (onOff)
        {
            Spot1ight.SetActive(true);
        }
        else
        {
            Spot1ight.SetActive(false);
        }//end if

        // Read after applying, so an L press shows next frame.
        toggle();
    }//end Update



    /**
     * Turn light on and off at key press.
     * In this case, the light switches on and off
     * when the L key is pressed.
     */
    public void toggle()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            onOff = !onOff;
        }//end if
    }//end toggle
}
