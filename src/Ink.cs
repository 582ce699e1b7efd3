/*
 * Shows the drawing ink held by the main camera's DrawLineMouseSE as text each frame, truncated to
 * a whole number.
 */
using UnityEngine;
using UnityEngine.UI; 

public class Ink : MonoBehaviour
{
    Text text;

    DrawLineMouseSE comDrawLineMouseSE;


    void Awake()
    {
        text = GetComponent<Text>();
    }
    void Start()
    {
        comDrawLineMouseSE = Camera.main.GetComponent<DrawLineMouseSE>();
    }


    void Update()
    {
        int present_Ink = (int)comDrawLineMouseSE.ink;
        text.text = "Ink: " + present_Ink;
    }
}
