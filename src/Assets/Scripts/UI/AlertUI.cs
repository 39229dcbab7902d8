/*
 * Runs the exit prompt: opening and closing set the Animator's Open and Close triggers, "yes"
 * quits the application and "no" closes the prompt.
 */
using UnityEngine;

public class AlertUI : MonoBehaviour
{
    public static AlertUI Inst;
    public Animator _anim;

    private void Awake()
    {
        Inst = this;
    }

    internal void UINavigation(bool isOpen = false)
    {
        // Undoes the zero height and depth that HideUI leaves, so a reopened prompt is drawn
        // again.
        transform.localScale = Vector3.one;
        if (isOpen)
        {
            _anim.SetTrigger("Open");
        }
        else
        {
            _anim.SetTrigger("Close");
        }
    }

    public void OnUIClick(string str)
    {
        GS.Inst.PlaySFX(GS.GameSFX.BUTTONCLICK);
        switch (str)
        {
            case "yes":
                Application.Quit();
                break;
            case "no":
                UINavigation(false);
                break;
        }
    }

    public void HideUI()
    {
        transform.localScale = new Vector3(1, 0, 0);
    }
}
