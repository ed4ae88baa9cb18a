/*
 * Wipes all PlayerPrefs on the second and every later call to ResetThis, so the first call only
 * arms the reset.
 */
using UnityEngine;

public class ResetGame : MonoBehaviour
{
    private int reset;
    void Start()
    {
        reset = 0;
    }
    void Update(){}
    public void ResetThis()
    {   
        reset++;
        if (reset > 1)
        {
            PlayerPrefs.DeleteAll();
        }
        
    }
}
